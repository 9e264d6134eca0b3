using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
/// <summary>
/// UIイメージ
/// </summary>
public class LegacyUIRawImage {

	/// <summary>
	/// イメージタイプ
	/// </summary>
	public enum ImageType
	{
		/// <summary>
		/// 通常
		/// </summary>
		Normal=0,
		/// <summary>
		/// NinePatch
		/// </summary>
		NinePatch,
		/// <summary>
		/// NinePatchClipRect
		/// </summary>
		NinePatchClipRect,
		/// <summary>
		/// ClipRect
		/// </summary>
		ClipRect,
		/// <summary>
		/// Tile
		/// </summary>
		Tile,
	}

	/// <summary>
	/// UI Image
	/// </summary>
	private RawImage _image;
	/// <summary>
	/// Marks the clip-rect variants (ClipRect, NinePatchClipRect), and is passed on whenever a
	/// material is chosen.
	/// </summary>
	private bool isClipRect;
	private Shadow _shadow;
	
	//{---------------------------------
	#region
	/// <summary>
	/// execution of creation or Acquisition based on type
	/// </summary>
	public LegacyUIRawImage(ImageType type, LegacyUICreator uiCreator){
		// Any type not listed leaves _image null, and later calls would then fail.
		if( type == ImageType.Normal ){
			_image = uiCreator.CreateRawImage();
			isClipRect = false;
		} else if( type == ImageType.ClipRect){
			_image =  uiCreator.CreateClipRectRawImage();
			isClipRect = true;
		} else if( type == ImageType.NinePatch){
			_image =  uiCreator.CreateNinePatchRawImage();
			isClipRect = false;
		} else if( type == ImageType.NinePatchClipRect){
			_image =  uiCreator.CreateNinePatchClipRectRawImage();
			isClipRect = true;
		} else if( type == ImageType.Tile){
			_image =  uiCreator.CreateTileRawImage();
			isClipRect = false;
		}
	}
	
	/// <summary>
	/// UIImage constructor
	/// </summary>
	public LegacyUIRawImage(RawImage rawImage) {
		// An image wrapped this way is never treated as clip-rect.
		_image = rawImage;
		isClipRect = false;
	}

	/// <summary>
	/// UIImage constructor
	/// </summary>
	public LegacyUIRawImage(ImageType type, RawImage rawImage) {
		_image = rawImage;
		switch( type ){
		case ImageType.Normal:
			isClipRect = false;
			break;
		case ImageType.ClipRect:
			isClipRect = true;
			break;
		case ImageType.NinePatch:
			isClipRect = false;
			break;
		case ImageType.NinePatchClipRect:
			isClipRect = true;
			break;
		case ImageType.Tile:
			isClipRect = false;
			break;
		default:
			isClipRect = false;
			break;
		}
	}
	#endregion
	//}---------------------------------
	
	/// <summary>
	/// Destroy
	/// </summary>
	public void Destroy() {
		// Can be called more than once; after the first call the wrapper holds no image and other
		// members must not be used.
		if (_image != null) {
			GameObject.DestroyImmediate (_image.gameObject);
			_image = null;
		}
	}
	
	//{---------------------------------
	#region POSITION & ACTIVE
	/// <summary>
	/// Display setting
	/// </summary>
	public void SetParent(Transform parent) {
		_image.rectTransform.SetParent (parent, false);	
	}

	/// <summary>
	/// Setting the anchor
	/// </summary>
	public void SetAnchor(RectTransformAnchor anchor) {
		_image.rectTransform.SetAnchor (anchor);
	}
	
	/// <summary>
	/// Display setting
	/// </summary>
	public void SetActive(bool b) {
		_image.gameObject.SetActive(b);
	}
	
	/// <summary>
	/// Acquisition of display information
	/// </summary>
	public bool IsActive(){
		return _image.gameObject.activeSelf;
	}
	
	
	/// <summary>
	/// Acquisition RectTransform
	/// </summary>
	public RectTransform GetRectTransform() {
		return _image.rectTransform;
	}
	
	/// <summary>
	/// Position setting
	/// </summary>
	public void SetPosition(float x, float y) {
		_image.rectTransform.anchoredPosition=new Vector2(x, y);
	}
	
	/// <summary>
	/// Position Acquisition
	/// </summary>
	public Vector2 GetPosition() {
		return _image.rectTransform.anchoredPosition;
	}

	/// <summary>
	/// Size setting
	/// </summary>
	public void SetSize(float width, float height) {
		_image.rectTransform.sizeDelta=new Vector2(width, height);
	}
	
	/// <summary>
	/// Size Acquisition
	/// </summary>
	public Vector2 GetSize() {
		return _image.rectTransform.sizeDelta;
	}

	/// <summary>
	/// Reduction ratio setting
	/// </summary>
	public void SetScale(float scale) {
		_image.rectTransform.localScale=new Vector3(scale, scale, 1);
	}

	public void SetScale(float sx,float sy){
		_image.rectTransform.localScale=new Vector3(sx,sy,1);	
	}

	/// <summary>
	///
	/// Setting of the rotation angle
	/// </summary>
	public void SetRotation(float rotate) {
		_image.rectTransform.localRotation = Quaternion.Euler(0,0,rotate);
	}

	public void SetRotation(float x,float y,float z){
		_image.rectTransform.localRotation = Quaternion.Euler(x,y,z);
	}


	#endregion
	//}---------------------------------
	
	
	//{---------------------------------
	#region IMAGE
	/// <summary>
	/// Image seting
	/// </summary>
	public void SetImage(Object prefabObj) {
		// A non-Texture argument becomes a null texture after the cast.
		Texture t = prefabObj as Texture;
		UIResource.setGraphicAlphaSplitMaterial(t,isClipRect,_image);
		_image.texture = t;
	}
	/// <summary>
	/// USing setting of default image texure
	/// </summary>
	public void SetImageForDefaultMaterial(Object prefabObj) {
		Texture t = prefabObj as Texture;
		// The material is chosen from the new texture t, before it is assigned.
		UIResource.setGraphicDefaultMaterial(t,isClipRect,_image);
		_image.texture = t;
	}

	
	/// <summary>
	/// Visible setting
	/// </summary>
	public void SetVisible(bool b) {
		_image.enabled=b;
	}

	public void SetColor(Color color) {
		_image.color = color;
	}

	public void SetAlphaColor(float alpha) {
		Color c = _image.color;
		c.a = alpha;
		_image.color = c;
	}

	public Color GetColor() {
		return _image.color;
	}
	
	/// <summary>
	///
	/// Pixel specification UV setting
	/// </summary>
	public void SetUVPixel(int x,int y,int width,int height) {
			// Converts a pixel rectangle measured from the top-left into UVs measured from the
			// bottom-left. For example, on a 256-high texture, y=16 with height=32 gives v =
			// (256-48)/256 = 0.8125.
			Texture tex = _image.mainTexture;
			int textureW = tex.width;
			int textureH = tex.height;
			float px = x / (float)textureW;
			float pWidth = width / (float)textureW;
			float py = (textureH - (y + height)) / (float)textureH;
			float pHeight = height / (float)textureH;
			_image.uvRect = new Rect(px, py, pWidth,pHeight);
	}

	/// <summary>
	/// SetBorder nine-patch
	/// </summary>
	public void SetNinePatchBorder(float l,float t,float r,float b) {
		// Only valid when the wrapped image is a NinePatchRawImage; any other image gives a null
		// here.
		NinePatchRawImage _nineImage = _image as NinePatchRawImage;
		_nineImage.SetBorder (l,t,r,b);
	}


	#endregion
	//}---------------------------------

	//{---------------------------------
	#region COLLIDER (When there is a need for user input e.g button, add collider)
	public LegacyUIRawImageCollider CreateCollider(){
		LegacyUIRawImageCollider collider = new LegacyUIRawImageCollider ();
		// Each call adds another BoxCollider2D to the same object. GetCollider reuses an existing
		// one.
		BoxCollider2D bCollider =	_image.gameObject.AddComponent<BoxCollider2D>();
		collider.SetCollider (bCollider);
		return collider;
	}
	public LegacyUIRawImageCollider GetCollider(){
		LegacyUIRawImageCollider collider = new LegacyUIRawImageCollider ();
		BoxCollider2D bCollider =	_image.gameObject.GetComponent<BoxCollider2D>();
		collider.SetCollider (bCollider);
		return collider;
		
	}
	#endregion
	//}---------------------------------
	
	//{---------------------------------
	#region EFFECT
	/// <summary>
	/// Shadow add 
	/// </summary>
	public void AddShadowComponent() {
		// At most one Shadow is added per wrapper. Colour and offset setters do nothing until it
		// exists.
		if (_shadow != null) {
			return;
		}
		_shadow = _image.gameObject.AddComponent<Shadow> ();
	}
	/// <summary>
	/// Shadow color setting
	/// </summary>
	public void SetShadowColor(Color32 color) {
		if (_shadow == null) {
			return;
		}
		// The component is left untouched when the colour is already equal.
		if ( _shadow.effectColor.r == color.r && _shadow.effectColor.g == color.g &&
		    _shadow.effectColor.b == color.b && _shadow.effectColor.a == color.a ) {
			return;
		}
		_shadow.effectColor = color;
	}

	/// <summary>
	/// Shadow out-of-the-box setting
	/// </summary>
	public void SetShadowOffset(Vector2 offset) {
		if (_shadow == null)  {
			return;
		}
		_shadow.effectDistance = offset;
	}



	#endregion
	//}---------------------------------
}

}
