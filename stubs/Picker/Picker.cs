/*
 * Stand-in for the rest of the third-party Picker UI package, whose ZoomPickerItem,
 * ZoomPickerLayoutGroup and InitialPosition are in src/Picker. No layout or rendering: the scroll
 * rect's selected item is the one nearest its centre, and a SyncGraphic copy follows its source.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Picker
{
    public class PickerItem : UIBehaviour { }

    public class PickerLayoutGroup : UIBehaviour { }

    public class MassivePickerItem : UIBehaviour { }

    public class MassivePickerScrollRect : UIBehaviour
    {
        /// <summary>The item under this scroll rect nearest its centre.</summary>
        public MassivePickerItem GetSelectedPickerItem()
        {
            var centre = transform.position;
            return GetComponentsInChildren<MassivePickerItem>()
                .OrderBy(item => Distance(item.transform.position, centre)).FirstOrDefault();
        }

        static float Distance(Vector3 a, Vector3 b) => (a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y);
    }

    /// <summary>Marks a source graphic whose look is drawn by its zoom copy.</summary>
    public class ZoomItemEffect : UIBehaviour
    {
        public void Setup(Graphic graphic, Graphic zoomItemGraphic) { }
    }

    /// <summary>A graphic that copies its source's colour and follows its position every frame.</summary>
    public class SyncGraphic : Graphic
    {
        public Graphic source;

        public void Setup(Graphic graphic)
        {
            source = graphic;
            Update();
        }

        void Update()
        {
            if (!source) return;
            color = source.color;
            transform.position = source.transform.position;
        }
    }

    public static class Util
    {
        public static void DestroyObject(Object obj) => Object.Destroy(obj);
    }
}
