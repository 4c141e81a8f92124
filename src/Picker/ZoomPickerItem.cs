/*
 * Copies each Graphic under zoomItem into a separate object under the parent
 * ZoomPickerLayoutGroup's zoomItemParent, which the code marks as rendering on top of the canvas.
 * Each source graphic gets a ZoomItemEffect and its copy gets a SyncGraphic, and effect.Setup
 * links the two. The copies are built in Awake and again after every reparent. The previous set is
 * destroyed just before the parent changes, so only one set exists at a time. Setup does nothing
 * unless the parent has that layout group with zoomItemParent assigned.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Picker {
	[DisallowMultipleComponent]
	[AddComponentMenu ("UI/Picker/ZoomPickerItem", 1011)]
	public class ZoomPickerItem : PickerItem {

		public Transform zoomItem;
		/// <summary>
		/// Holds one effect/copy pair per graphic made by the latest Setup;
		/// OnBeforeTransformParentChanged empties it.
		/// </summary>
		private List<ZoomGraphic> zoomGraphicList = new List<ZoomGraphic> ();

		protected override void Awake () {
			base.Awake ();

			//make zoomItemGraphic copy(for rendering on top of canvas)
			if (Application.isPlaying) {
				Setup ();
			}
		}

		protected override void OnBeforeTransformParentChanged () {
			base.OnBeforeTransformParentChanged ();

			// Tears down the copies made for the old parent so a new parent does not get a second
			// set.
			for (var i = 0; i < zoomGraphicList.Count; i++) {
				var zoomGraphic = zoomGraphicList [i];
				zoomGraphic.Destroy ();
			}
			zoomGraphicList.Clear ();
		}

		protected override void OnTransformParentChanged () {
			base.OnTransformParentChanged ();

			if (Application.isPlaying) {
				Setup ();
			}
		}

		protected void Setup () {
			if (transform.parent == null) {
				return;
			}

			var pickerLayoutGroup = transform.parent.GetComponent<ZoomPickerLayoutGroup> ();
			if (pickerLayoutGroup == null) {
				return;
			}

			var zoomItemParent = pickerLayoutGroup.zoomItemParent;
			if (zoomItemParent == null) {
				return;
			}

			//add effect for zoomItems
			if (zoomItem != null) {
				// Passing true includes inactive children, so graphics hidden at setup time are
				// copied as well.
				var graphics = zoomItem.GetComponentsInChildren<Graphic> (true);
				foreach (var graphic in graphics) {
					SetupZoomGraphic (graphic, zoomItemParent);
				}
			}
		}

		private void SetupZoomGraphic (Graphic graphic, Transform zoomItemParent) {
			//get or add Effect
			var effect = graphic.GetComponent<ZoomItemEffect> ();
			if (effect == null) {
				effect = graphic.gameObject.AddComponent<ZoomItemEffect> ();
			}

			//add ZoomItemGraphic
			var go = new GameObject (graphic.name + "(ZoomItemGraphic)");
			// The copy is parented under zoomItemParent, not under this item, so it is drawn in
			// that hierarchy.
			go.transform.SetParent (zoomItemParent);
			var zoomItemGraphic = go.AddComponent<SyncGraphic> ();
			zoomItemGraphic.Setup (graphic);

			//apply graphic
			effect.Setup (graphic, zoomItemGraphic);

			zoomGraphicList.Add (new ZoomGraphic { zoomItemEffect = effect, graphic = zoomItemGraphic });
		}

		private class ZoomGraphic {

			public ZoomItemEffect zoomItemEffect;
			public SyncGraphic graphic;

			public bool IsEnabled () {
				return zoomItemEffect != null && graphic != null;
			}

			/// <summary>
			/// Removes only the effect component from the source graphic but destroys the whole
			/// copy GameObject.
			/// </summary>
			public void Destroy () {
				Util.DestroyObject (zoomItemEffect);
				if (graphic != null) {
					Util.DestroyObject (graphic.gameObject);
				}
			}
		}

	}
}
