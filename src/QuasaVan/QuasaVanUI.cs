/*
 * Declares an empty QuasaVanUI class with no fields or methods.
 */
using UnityEngine;
using cn.sharesdk.unity3d;
using QuasaVan;

namespace QuasaVan
{
	public class QuasaVanUI
    {
	}
}
