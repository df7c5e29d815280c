/*
 * Declares an empty class with no fields or methods.
 */
using UnityEngine;
using UnityEditor;

public class BuildAssetBundlesasDirectory {

}
