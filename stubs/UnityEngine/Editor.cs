// Stands in for the Unity editor's namespace, which the editor-only script BuildAssetBundlesasdirectory.cs imports.
namespace UnityEditor
{
	public static class BuildPipeline { }
}
