/*
 * Enumerates where a picker starts: first, middle or last item, or other modes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Picker
{
    public enum InitialPosition {FirstItem, MiddleItem, LastItem,SelectItemIndex,  NearItem}
}
