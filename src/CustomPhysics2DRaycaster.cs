/*
 * Turns the pointer's screen position into a camera ray and reports each 2D collider that the ray
 * crosses to the event system, adding one result per hit in the order the physics query returns
 * them.
 */
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;

namespace Briletro
{
public class CustomPhysics2DRaycaster : Physics2DRaycaster
{
	/// <summary>
	/// Perform the raycast
	/// </summary>
	/// <param name="eventData">イベントデータ</param>
	/// <param name="resultAppendList">結果</param>
    public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
    {
        if (eventCamera == null)
            return;
			
		Ray ray = eventCamera.ScreenPointToRay(eventData.position);
        // The ray spans the camera's clip range. For example, near 0.3 and far 1000 give a length
        // of 999.7.
        float dist = eventCamera.farClipPlane - eventCamera.nearClipPlane;
        var hits = Physics2D.GetRayIntersectionAll(ray, dist, finalEventMask);

        if( hits.Length != 0 )//もし、当たってたら
        {
			for( int i = 0, imax = hits.Length; i < imax; ++i )
			{
				//result add on
				var result = new RaycastResult
				{
					gameObject = hits[i].collider.gameObject,
					module = this,
					distance = Vector3.Distance(eventCamera.transform.position, hits[i].transform.position),
					worldPosition = hits[i].point,
					worldNormal = hits[i].normal,
					screenPosition = eventData.position,
					index = resultAppendList.Count,
					sortingLayer = 0,
					sortingOrder = 0
				};
				//add last
				resultAppendList.Add(result);
			}
        }
    }

}
}
