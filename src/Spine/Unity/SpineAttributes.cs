/*
 * Field attributes for Unity property drawers. The abstract base holds options shared by Spine
 * name pickers. SpineAtlasRegion stores the name of the field that holds an atlas asset.
 */
using System;
using UnityEngine;


namespace Spine.Unity {
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class SpineAttributeBase : PropertyAttribute {
		public bool fallbackToTextField = false;
		public string dataField = string.Empty;
		public string startsWith = string.Empty;
		public bool includeNone = true;
	}

	public class SpineAtlasRegion : PropertyAttribute {
		public string atlasAssetField;

		public SpineAtlasRegion (string atlasAssetField = "") {
			this.atlasAssetField = atlasAssetField;
		}
	}
}
