/*
 * Rows for a ride status panel, each with a background, a title base, a title text and a coloured
 * difference text. The abstract base builds them in two steps, CreateCommonObjects then
 * CreateTextObjects. Duplicate mirrors those steps on a cloned row, passing one child counter by
 * reference so each step reads back its children in creation order. UIRideStatusRankItem adds a
 * rank display among the common objects, and UIRideStatusValueItem adds a number text after the
 * other texts; each override calls its base first to keep that order. UIRideStatusData has no
 * members.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
	/// <summary>
	/// 騎獣ステータスのアイテム
	/// </summary>
	public class UIRideStatusData
	{
	}
	
	/// <summary>
	/// 騎獣ステータスのリストアイテムクラス
	/// </summary>
	public abstract class UIRideStatusItem : LegacyUITableViewItemBase
	{
		/// <summary>横幅</summary>
		public const int Width = 240;

		/// <summary>縦幅</summary>
		public const int Height = 30;

		//! リストに表示するデータ
		public UIRideStatusData itemData;

		//! ベースイメージ
		private LegacyUIRawImage uiBase;

		//! タイトルベースイメージ
		private LegacyUIRawImage uiTitleBase;
		
		//! タイトル
		private CustomText textTitle;

		//! 差分値
		private CustomText textDiffValue;
		

		/// <summary>
		/// 新規作成時のコンストラクタ
		/// </summary>
		/// <param name="parentTransform">親トランスフォーム</param>
		public UIRideStatusItem(RectTransform parentTransform)
			: base(parentTransform)
		{
			// アンカー設定
			this.rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);
		}

		/// <summary>
		/// 複製コンストラクタ
		/// </summary>
		public UIRideStatusItem()
		{
		}


		/// <summary>
		/// オブジェクトを作成する。
		/// </summary>
		public void CreateObjects(LegacyUICreator uiCreator)
		{
			// 共通
			this.CreateCommonObjects(uiCreator);

			// テキスト系を生成
			this.CreateTextObjects(uiCreator);
		}
		
		/// <summary>
		/// 共通オブジェクトを作成する。
		/// </summary>
		protected virtual void CreateCommonObjects(LegacyUICreator uiCreator)
		{
			// 参照するリソースの取得
			var image = UIResource.getResource(UIPreset.GetCommonTexture());
			
			// ベースを作成
			this.uiBase = new LegacyUIRawImage(
					LegacyUIRawImage.ImageType.NinePatchClipRect,
					uiCreator
			);
			// The background is 200 wide and centred 20 pixels right of the row centre; the title
			// base created next draws over its left part.
			this.uiBase.SetParent(this.rectTransform);
			this.uiBase.SetAnchor(RectTransformAnchor.Center);
			this.uiBase.SetImage(image);
			this.uiBase.SetUVPixel(832, 328, 16, 24);
			this.uiBase.SetNinePatchBorder(0f, 0f, 8f, 0f);
			this.uiBase.SetSize(200f, 40f);
			this.uiBase.SetPosition(20f, 0f);
			
			// タイトルベースを作成
			this.uiTitleBase = new LegacyUIRawImage(
					LegacyUIRawImage.ImageType.NinePatchClipRect,
					uiCreator
			);
			this.uiTitleBase.SetParent(this.rectTransform);
			this.uiTitleBase.SetAnchor(RectTransformAnchor.Center);
			this.uiTitleBase.SetImage(image);
			this.uiTitleBase.SetUVPixel(800, 328, 24, 24);
			this.uiTitleBase.SetNinePatchBorder(8f, 0f, 8f, 0f);
			this.uiTitleBase.SetSize(90f, 40f);
			// The title base is centred at x -62, the same point the title text is placed at, so
			// the label sits on it.
			this.uiTitleBase.SetPosition(-62f, 0f);
		}

		/// <summary>
		/// テキスト系オブジェクトを作成する
		/// </summary>
		protected virtual void CreateTextObjects(LegacyUICreator uiCreator)
		{
			// タイトル
			this.textTitle = uiCreator.CreateClipRectText();
			this.textTitle.transform.SetParent(this.rectTransform, false);
			this.textTitle.rectTransform.SetAnchor(RectTransformAnchor.Center);
			this.textTitle.alignment = TextAnchor.MiddleCenter;
				// 色
			this.textTitle.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
				// フォントサイズ
			this.textTitle.SetFontSize(22);
			// サイズ
			var tSize = new Vector2(66f, 22f);
			this.textTitle.rectTransform.sizeDelta = tSize;
				// 位置調整
			this.textTitle.rectTransform.anchoredPosition = new Vector2(
					-62f,
					0f
			);
			
			// 差分ベース値
			this.textDiffValue = uiCreator.CreateClipRectText();
			this.textDiffValue.transform.SetParent(this.rectTransform, false);
			this.textDiffValue.rectTransform.SetAnchor(RectTransformAnchor.Center);
			// Right alignment makes differences of different lengths end at the same edge; the box
			// is centred at x 78.
			this.textDiffValue.alignment = TextAnchor.MiddleRight;
			// 色
			this.textDiffValue.color = new Color32(90, 158, 255, 255);
			// アウトラインをつける
			this.textDiffValue.SetOutlineEnabled(true);
			// The text is created with the positive blue. SetDiffValue sets the colour again on
			// each call because the negative case changes it.
			this.textDiffValue.SetOutlineColor(new Color(0.3f , 0.3f , 0.3f));

			// フォントサイズ
			this.textDiffValue.SetFontSize(22);
			// サイズ
			var dSize = new Vector2(66f, 22f);
			this.textDiffValue.rectTransform.sizeDelta = dSize;
				// 位置調整
			this.textDiffValue.rectTransform.anchoredPosition = new Vector2(
					78,
					0f
			);
			
			// サイズ再設定
			this.SetSize(UIRideStatusItem.Width, UIRideStatusItem.Height);
		}
		
		/// <summary>
		/// オブジェクトを複製する
		/// CreateObject呼び出さずにこちらを呼ぶ
		/// </summary>
		/// <param name="parentTransform">親トランスフォーム</param>
		/// <param name="go">複製対象のオブジェクト</param>
		public void Duplicate(RectTransform parentTransform, GameObject go)
		{
			// 親、複製元を取得
			this._parent = parentTransform;
			// go has to be a clone of a row of the same concrete type, because the rank and value
			// rows have different child layouts.
			this.gameObject = go;
			this.rectTransform = go.GetComponent<RectTransform>();
			this.rectTransform.SetParent(parentTransform, false);

			// オブジェクトを取得
			var gTransform = go.transform;
			int iGChild = 0;
			
			// 共通オブジェクトを複製
			this.DuplicateCommonObjects(gTransform, ref iGChild);
			
			// テキスト系を複製
			this.DuplicateTextObjects(gTransform, ref iGChild);
		}
		
		/// <summary>
		/// 共通オブブジェクトを複製する
		/// </summary>
		/// <param name="transform">複製元のトランスフォーム</param>
		/// <param name="childIndex">子のインデックス。複製する側で加算すること</param>
		protected virtual void DuplicateCommonObjects(UnityEngine.Transform transform, ref int childIndex)
		{
			// Children 0 and 1 are the background and the title base.
			this.uiBase				= new LegacyUIRawImage(transform.GetChild(childIndex++).GetComponent<RawImage>());
			this.uiTitleBase		= new LegacyUIRawImage(transform.GetChild(childIndex++).GetComponent<RawImage>());
		}
		
		/// <summary>
		/// テキスト系オブジェクトを複製する
		/// </summary>
		/// <param name="transform">複製元のトランスフォーム</param>
		/// <param name="childIndex">子のインデックス。複製する側で加算すること</param>
		protected virtual void DuplicateTextObjects(UnityEngine.Transform transform, ref int childIndex)
		{
			// These follow all common children, including the rank display's children in a rank
			// row.
			this.textTitle		 	= transform.GetChild(childIndex++).GetComponent<CustomText>();
			this.textDiffValue 		= transform.GetChild(childIndex++).GetComponent<CustomText>();
		}
		
		/// <summary>
		/// タイトルのセット
		/// </summary>
		public void SetTitle(string title)
		{
			this.textTitle.text = title;
		}
		
		/// <summary>
		/// ベース値のセット
		/// </summary>
		/// <param name="value">値</param>
		public void SetBaseValue(int value)
		{
			// Uses value as its own maximum, so a rank row gets the same number for both.
			this.SetBaseValue(value, value);
		}
	
		/// <summary>
		/// ベース値のセット
		/// </summary>
		/// <param name="value">値</param>
		/// <param name="maxValue">最大値</param>
		public abstract void SetBaseValue(int value, int maxValue);

		/// <summary>
		/// 差分値のセット
		/// </summary>
		public void SetDiffValue(int value, FieldMessageResource messageResource)
		{		
			// A positive difference fills message 206's template with the number. A negative one
			// shows the number with its minus sign, for example -2 as "-2". Zero hides the text.
			if (value > 0)
			{
				this.textDiffValue.text = TextUtil.Replace(
						messageResource.rideMessage.GetMessage(206),
						value.ToString()
				);
				// Reset to blue because an earlier negative value may have left the text pink.
				this.textDiffValue.color = new Color32(90, 158, 255, 255);
				this.textDiffValue.SetActive(true);
			}
			else if (value < 0)
			{
				this.textDiffValue.text = value.ToString();
				this.textDiffValue.color = new Color32(241, 164, 164, 255);
				this.textDiffValue.SetActive(true);
			}
			else
			{
				// Zero hides the text and leaves its old content and colour in place.
				this.textDiffValue.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// 騎獣ステータスに表示するアイテムのランク
	/// </summary>
	public class UIRideStatusRankItem : UIRideStatusItem
	{
		//! 限界突破ランク
		private LegacyUILimitBreakRank uiRareRank = new LegacyUILimitBreakRank(5);
		
		/// <summary>
		/// 新規作成時のコンストラクタ
		/// </summary>
		/// <param name="parentTransform">親トランスフォーム</param>
		public UIRideStatusRankItem(RectTransform parentTransform)
			: base(parentTransform)
		{
		}

		/// <summary>
		/// 複製コンストラクタ
		/// </summary>
		public UIRideStatusRankItem()
		{
		}
		
		/// <summary>
		/// 共通オブジェクトを作成する。
		/// </summary>
		protected override void CreateCommonObjects(LegacyUICreator uiCreator)
		{
			// The base images are created first, so the rank display's children come after them in
			// child order.
			base.CreateCommonObjects(uiCreator);
			
			// 限界突破ランク
			this.uiRareRank.CreateObjects(this.rectTransform, uiCreator);
			// The rank display sits just left of the row centre, over the background.
			this.uiRareRank.SetPosition(-6f, 0f);
		}
		
		/// <summary>
		/// 共通オブブジェクトを複製する
		/// </summary>
		/// <param name="transform">複製元のトランスフォーム</param>
		/// <param name="childIndex">子のインデックス。複製する側で加算すること</param>
		protected override void DuplicateCommonObjects(UnityEngine.Transform transform, ref int childIndex)
		{
			// Mirrors CreateCommonObjects: the two images first, then the rank display, which gets
			// the counter by reference so it can move past its own children.
			base.DuplicateCommonObjects(transform, ref childIndex);
			
			// 限界突破ランク
			this.uiRareRank.Duplicate(transform, ref childIndex);
		}
		
		/// <summary>
		/// ベース値のセット
		/// </summary>
		/// <param name="value">値</param>
		public override void SetBaseValue(int value, int maxValue)
		{
			// Both value and maxValue go to the rank display; the one-argument overload passes the
			// same number twice.
			this.uiRareRank.SetRareRank(value, maxValue);
		}
	}
	
	/// <summary>
	/// 騎獣ステータスに表示する値
	/// </summary>
	public class UIRideStatusValueItem : UIRideStatusItem
	{
		//! ベース値
		private CustomText textBaseValue;
		
		/// <summary>
		/// 新規作成時のコンストラクタ
		/// </summary>
		/// <param name="parentTransform">親トランスフォーム</param>
		public UIRideStatusValueItem(RectTransform parentTransform)
			: base(parentTransform)
		{
		}

		/// <summary>
		/// 複製コンストラクタ
		/// </summary>
		public UIRideStatusValueItem()
		{
		}


		/// <summary>
		/// テキスト系オブジェクトを作成する
		/// </summary>
		protected override void CreateTextObjects(LegacyUICreator uiCreator)
		{
			// The base texts come first, so the base value text is the last child, and
			// DuplicateTextObjects reads it last.
			base.CreateTextObjects(uiCreator);
			
			// ベース値
			this.textBaseValue = uiCreator.CreateClipRectText();
			this.textBaseValue.transform.SetParent(this.rectTransform, false);
			this.textBaseValue.rectTransform.SetAnchor(RectTransformAnchor.Center);
			// Left-aligned at x 12, so the base value starts just right of the row centre while
			// the difference text ends near the right edge.
			this.textBaseValue.alignment = TextAnchor.MiddleLeft;
				// 色
			this.textBaseValue.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
				// フォントサイズ
			this.textBaseValue.SetFontSize(22);
			// サイズ
			var bvSize = new Vector2(44f, 22f);
			this.textBaseValue.rectTransform.sizeDelta = bvSize;
				// 位置調整
			this.textBaseValue.rectTransform.anchoredPosition = new Vector2(
					12,
					0f
			);
		}
		
		/// <summary>
		/// テキスト系オブジェクトを複製する
		/// </summary>
		/// <param name="transform">複製元のトランスフォーム</param>
		/// <param name="childIndex">子のインデックス。複製する側で加算すること</param>
		protected override void DuplicateTextObjects(UnityEngine.Transform transform, ref int childIndex)
		{
			base.DuplicateTextObjects(transform, ref childIndex);
			
			// Read after the title and difference texts, matching CreateTextObjects.
			this.textBaseValue	= transform.GetChild(childIndex++).GetComponent<CustomText>();
		}

		/// <summary>
		/// ベース値のセット
		/// </summary>
		/// <param name="value">値</param>
		public override void SetBaseValue(int value, int maxValue)
		{
			// Only value is shown; maxValue has no effect on this row.
			this.textBaseValue.text = value.ToString();
			this.textBaseValue.SetActive(true);
		}
	}
	
}
