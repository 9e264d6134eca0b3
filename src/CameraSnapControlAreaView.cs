/*
 * Builds and drives an overlay on the first UI canvas that tints up to two screen regions, red for
 * player movement and blue for camera control, each with a centred caption. Create must run first:
 * it makes a hidden root object holding one nine-patch image and one text per slot. GetShowData
 * turns config values into ShowData entries. Visible shows the root and lays out one slot per
 * entry through SetArea, hiding slots left over. Delete tears everything down, after which Visible
 * returns at once because the root is null.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// カメラのスナップ動作での移動範囲とカメラ位置をわかりやすくする表示ビューです
	/// </summary>
	public class CameraSnapControlAreaView
	{
		/// <summary>
		/// ゲームオブジェクト名
		/// </summary>
		private const string	ObjectName	= "SnapCameraHelp";

		/// <summary>
		/// 最大表示数
		/// </summary>
		private const int	MaxView		= 2;



		/// <summary>
		/// 表示する種別
		/// </summary>
		public enum ShowType
		{
			/// <summary>
			/// プレイヤー移動領域の表示
			/// </summary>
			PLAYER,

			/// <summary>
			/// カメラ移動領域の表示
			/// </summary>
			CAMERA,
		}

		/// <summary>
		/// 表示する位置
		/// </summary>
		public enum LocateType
		{
			/// <summary>
			/// SetArea narrows the width by the entry's ratio for the left and right halves and the
			/// height for the top and bottom halves; ALL keeps the full screen size.
			/// </summary>
			LEFT_HALF,
			RIGHT_HALF,
			TOP_HALF,
			BOTTOM_HALF,
			ALL
		}


		/// <summary>
		/// 表示するモデル
		/// </summary>
		public struct ShowData
		{
			/// <summary>
			/// 表示する種別
			/// </summary>
			public ShowType		showType;

			/// <summary>
			///	表示する位置
			/// </summary>
			public LocateType	locateType;

			/// <summary>
			/// 表示するメッセージ
			/// </summary>
			public string		message;

			/// <summary>
			/// 表示するエリアの割合
			/// </summary>
			public float		ratio;

			/// <summary>
			/// 表示データ生成
			/// </summary>
			/// <param name="_showType">表示する種別</param>
			/// <param name="_locateType">表示する位置</param>
			/// <param name="_message">表示するメッセージ</param>
			/// <param name="_ratio">表示するエリアの割合</param>
			public ShowData(ShowType _showType, LocateType _locateType, string _message, float _ratio)
			{
				showType	= _showType;
				locateType	= _locateType;
				message		= _message;
				ratio		= _ratio;
			}

			/// <summary>
			/// 表示データ生成
			/// </summary>
			/// <param name="_showType">表示する種別</param>
			/// <param name="_locateType">表示する位置</param>
			/// <param name="_message">表示するメッセージ</param>
			/// <param name="_id">メッセージのid</param>
			/// <param name="_ratio">表示するエリアの割合</param>
			public ShowData(ShowType _showType, LocateType _locateType, Message _message, int _id, float _ratio)
			{
				showType	= _showType;
				locateType	= _locateType;
				// The caption text is looked up once, at construction, from the message table by
				// id.
				message		= _message.GetMessage(_id);
				ratio		= _ratio;
			}

			/// <summary>
			/// 表示データ生成
			/// </summary>
			/// <param name="_showType">表示する種別</param>
			/// <param name="_locateType">表示する位置</param>
			/// <param name="_ratio">表示するエリアの割合</param>
			public ShowData(ShowType _showType, LocateType _locateType, float _ratio)
			{
				showType	= _showType;
				locateType	= _locateType;
				// Entries built without a caption show an empty text.
				message		= "";
				ratio		= _ratio;
			}
		}



		/// <summary>
		/// These are set by Create and cleared by Delete; until Create runs they are null.
		/// </summary>
		private	UICanvas			uiCanvas;
		private	GameObject			gameObject;
		private	RectTransform		rectTransform;
		private	LegacyUIRawImage[]	areaImages;
		private	CustomText[]		texts;

		/// <summary>
		/// Both tints share the same partial alpha, so the scene stays visible beneath them.
		/// </summary>
		private readonly Color32	PlayerAreaColor	= new Color32(0xff, 0x00, 0x00, 0x50);
		private readonly Color32	CameraAreaColor	= new Color32(0x00, 0x00, 0xff, 0x50);


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CameraSnapControlAreaView()
		{
			// Only the slot arrays are allocated here, sized MaxView; the UI objects themselves
			// are made in Create.
			this.uiCanvas		= null;
			this.gameObject		= null;
			this.rectTransform	= null;
			this.areaImages		= new LegacyUIRawImage[MaxView];
			this.texts			= new CustomText[MaxView];
		}

		/// <summary>
		/// ビューの生成
		/// </summary>
		/// <param name="_canvasManager">Canvasマネージャー</param>
		/// <param name="uiCreator">Canvas上の各種オブジェクト生成器</param>
		public void Create(UICanvasManager _canvasManager, LegacyUICreator uiCreator)
		{
			this.uiCanvas		= _canvasManager.getCanvas(0);
			this.gameObject		= new GameObject(ObjectName);
			// Passing false keeps the new object's local values instead of preserving its world
			// position under the canvas.
			this.gameObject.transform.SetParent(this.uiCanvas.canvasTransform, false);
			this.rectTransform	= this.gameObject.AddComponent<RectTransform>();

			// Slot indices match positions in the array passed to Visible.
			for(var index = 0; index < MaxView; index++)
			{
				this.areaImages[index]	= new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
				this.areaImages[index].SetParent(this.rectTransform);

				var				text		= uiCreator.CreateText();
				this.texts[index]	= text;
				text.rectTransform.SetAnchor(RectTransformAnchor.Center);
				text.alignment		= TextAnchor.MiddleCenter;
				text.transform.SetParent(this.rectTransform, false);
				text.color			= UIGlobal.NORMAL_TEXT_COLOR_WHITE;
				text.SetFontSize(22);
			}

			// The overlay starts hidden until Visible receives a non-null array.
			this.gameObject.SetActive(false);
		}

		/// <summary>
		/// ビューの削除
		/// </summary>
		public void Delete()
		{
			this.uiCanvas		= null;

			// Texts are only dropped from the array here; they are children of the root, so
			// destroying the root below removes them too.
			for(var index = 0; index < MaxView; index++)
			{
				if(this.areaImages[index] != null)
				{
					this.areaImages[index].Destroy();
					this.areaImages[index]	= null;
				}
				if(this.texts[index] != null)
				{
					this.texts[index]	= null;
				}
			}
			this.rectTransform	= null;

			if(this.gameObject != null)
			{
				// DestroyImmediate removes the root now rather than at the end of the frame.
				Object.DestroyImmediate(this.gameObject);
				this.gameObject	= null;
			}
		}

		/// <summary>
		/// 表示・非表示
		/// </summary>
		/// <param name="_showDataArray">表示データ配列</param>
		public void Visible(ShowData[] _showDataArray)
		{
			if(this.gameObject == null)
			{
				return;
			}

			// A null array hides the whole overlay.
			if(_showDataArray == null)
			{
				this.gameObject.SetActive(false);
			}
			else
			{
				this.gameObject.SetActive(true);

				for(var index = 0; index < MaxView; index++)
				{
					// Entries past MaxView are ignored, and slots without an entry are hidden: a
					// one-entry array shows slot 0 and hides slot 1.
					if(index < _showDataArray.Length)
					{
						var		showData	= _showDataArray[index];

						SetAreaVisible(index, /*enable*/true);
						SetArea(index, showData);
					}
					else
					{
						SetAreaVisible(index, /*enable*/false);
					}
				}
			}
		}

		/// <summary>
		/// 表示中かを返す
		/// </summary>
		/// <returns>表示中かを返す</returns>
		public bool IsVisible()
		{
			return this.gameObject == null ? false : this.gameObject.activeSelf;
		}

		/// <summary>
		/// 表示データ配列を返す<br>
		/// コンフィグデータから作成される
		/// </summary>
		/// <param name="_configData">コンフィグデータ</param>
		/// <returns>表示データ配列</returns>
		public ShowData[] GetShowData(ConfigData _configData)
		{
			ShowData[]		showDataArray	= null;

			// The config value is a percentage: 30 gives a camera ratio of 0.3 and a player ratio
			// of 0.7, so the two always sum to 1.
			float			cameraAreaRatio	= _configData.GetCameraAreaValue() * 0.01f;
			float			moveAreaRatio	= 1.0f - cameraAreaRatio;

			// Both orientations yield the same two layouts; only the config flag consulted
			// differs. With the flag set, the player region goes to the bottom and the camera
			// region to the top; otherwise they go left and right.
			if(Hardware.IsLandscape())
			{	// 横向き時
				if(_configData.IsSplitMoveAndCameraLandscape())
				{	// 縦分割
					showDataArray = new ShowData[]
					{
						new ShowData(ShowType.PLAYER, LocateType.BOTTOM_HALF, moveAreaRatio),
						new ShowData(ShowType.CAMERA, LocateType.TOP_HALF, cameraAreaRatio)
					};
				}
				else
				{	// 横分割
					showDataArray = new ShowData[]
					{
						new ShowData(ShowType.PLAYER, LocateType.LEFT_HALF, moveAreaRatio),
						new ShowData(ShowType.CAMERA, LocateType.RIGHT_HALF, cameraAreaRatio)
					};
				}
			}
			else
			{	// 縦向き時
				if(_configData.IsSplitMoveAndCameraPortrait())
				{	// 縦分割
					showDataArray = new ShowData[]
					{
						new ShowData(ShowType.PLAYER, LocateType.BOTTOM_HALF, moveAreaRatio),
						new ShowData(ShowType.CAMERA, LocateType.TOP_HALF, cameraAreaRatio)
					};
				}
				else
				{	// 横分割
					showDataArray = new ShowData[]
					{
						new ShowData(ShowType.PLAYER, LocateType.LEFT_HALF, moveAreaRatio),
						new ShowData(ShowType.CAMERA, LocateType.RIGHT_HALF, cameraAreaRatio)
					};
				}
			}

			return showDataArray;
		}


		/// <summary>
		/// 表示データに従い各パーツを設定
		/// </summary>
		/// <param name="_index">表示データの配列番号</param>
		/// <param name="_showData">表示データ</param>
		private void SetArea(int _index, ShowData _showData)
		{
			SetAreaImageColor(_index, _showData.showType);

			float			ratio	= _showData.ratio;
			float			addX	= 0.0f;
			float			addY	= 0.0f;
			float			px		= 0.0f;
			float			py		= 0.0f;
			float			width	= UIGlobal.uiScreen.getWidth();
			float			height	= UIGlobal.uiScreen.getHeight();
			// Left and bottom are used as read, while right and top are negated before being used
			// for caption placement.
			float			left	= uiCanvas.getCoords().getLeftX();
			float			right	= -uiCanvas.getCoords().getRightX();
			float			top		= -uiCanvas.getCoords().getTopY();
			float			bottom	= uiCanvas.getCoords().getBottomY();

			switch(_showData.locateType)
			{
			case LocateType.LEFT_HALF:		// 左半分
				// The offset moves the image centre by half of the unused width. For example,
				// width 1000 and ratio 0.3 give addX = -(500 - 150) = -350 and a width of 300.
				addX	= -((width * 0.5f) - (width * ratio * 0.5f));
				px		= left - (width * 0.5f) + (width * ratio * 0.5f);
				// In the left and right halves the caption sits 60 units below the top; the
				// vertical halves use 80.
				py		= top + height * 0.5f - 60.0f;
				width	= width * ratio;
				break;

			case LocateType.RIGHT_HALF:		// 右半分
				addX	= (width * 0.5f) - (width * ratio * 0.5f);
				px		= right + (width * 0.5f) - (width * ratio * 0.5f);
				py		= top + height * 0.5f - 60.0f;
				width	= width * ratio;
				break;

			case LocateType.TOP_HALF:		// 上半分＆表示促し文字列を下降
				// px stays 0 here, so the caption is horizontally centred. For example, height 600
				// and ratio 0.3 give addY = 300 - 90 = 210 and a height of 180.
				addY	= (height * 0.5f) - (height * ratio * 0.5f);
				py		= top + height * 0.5f - 80.0f;
				height	= height * ratio;
				break;

			case LocateType.BOTTOM_HALF:	// 下半分＆表示促し文字列を上昇
				// Height 600 and ratio 0.7 give addY = -300 + 210 = -90 and a height of 420.
				addY	= -(height * 0.5f)	+ (height * ratio * 0.5f);
				py		= bottom - height * 0.5f + 80.0f;
				height	= height * ratio;
				break;

			// ALL and any unlisted value leave the full screen size, zero offsets and the caption
			// at the anchor centre.
			case LocateType.ALL:			// 全域
			default:
				break;
			}


			// width and height may have been shrunk by the switch above, so the image takes the
			// region's size, not the screen's.
			areaImages[_index].SetSize(width, height);
			areaImages[_index].SetPosition(addX, addY);

			texts[_index].text	= _showData.message;
			texts[_index].rectTransform.anchoredPosition	= new Vector2(px, py);
		}

		/// <summary>
		/// 領域の有効化
		/// </summary>
		/// <param name="_index">領域ID</param>
		/// <param name="_enable">有効か</param>
		private void SetAreaVisible(int _index, bool _enable)
		{
			areaImages[_index].SetActive(_enable);
			texts[_index].SetActive(_enable);
		}

		/// <summary>
		/// 領域色の設定
		/// </summary>
		/// <param name="_index">領域ID</param>
		/// <param name="_showType">表示する種別</param>
		private void SetAreaImageColor(int _index, ShowType _showType)
		{
			// An unlisted type leaves the image with whatever colour it already had.
			switch(_showType)
			{
			case ShowType.PLAYER:	areaImages[_index].SetColor(PlayerAreaColor);	break;
			case ShowType.CAMERA:	areaImages[_index].SetColor(CameraAreaColor);	break;
			default:
				break;
			}
		}
	}
}
