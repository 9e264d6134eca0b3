/*
 * Callback contract with three members: one updates an item given two indices, and two report
 * pointer down and pointer up on an item identified by its view index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
namespace Briletro
{
public interface LegacyUITableViewListener
{
	void UpdateItem (int showIndex, int allIndex);
	void OnPointerDown (PointerEventData e, int viewIndex);
	void OnPointerUp (PointerEventData e, int viewIndex);
}

} //namespace Briletro
