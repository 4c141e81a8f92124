/*
 * Gives ZoomPickerItem children the transform under which their graphic copies are placed.
 */
using UnityEngine;

namespace Picker {
	[DisallowMultipleComponent]
	[AddComponentMenu ("UI/Picker/ZoomPickerLayoutGroup", 1010)]
	public class ZoomPickerLayoutGroup : PickerLayoutGroup {
		public Transform zoomItemParent;
	}
}
