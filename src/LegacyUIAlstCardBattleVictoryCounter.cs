/*
 * Draws a first-to-three score header, with the blue side anchored top-left and the red side
 * anchored top-right. Each side has a name plate and a strip of win marks over a dark track three
 * marks wide. SetVictoryCount stores both counts and stretches each win strip by one 16-unit cell
 * per win, moving it half a cell toward its own anchored edge for each win. The stored counts then
 * drive GetBattleResultByBattleColor and GetIsBattleEnd, where exactly three wins ends the match.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro {
	public class LegacyUIAlstCardBattleVictoryCounter
	{
		private const float Width = 512;
		private const float Height = 64;

		private const float CounterSize = 16;
		/// <summary>
		/// Horizontal distance of an empty win strip from its anchored edge (122); the dark track
		/// sits 24 closer to that edge, at 98.
		/// </summary>
		private const float CounterFirstPosX = 98 + 24;
		/// <summary>
		/// -8, half of the 16-tall counter row, used for both the tracks and the win strips.
		/// </summary>
		private const float CounterOffsetY = -(CounterSize / 2);

		private LegacyUIAnimationObjectNew _rootObject;
		private UICanvas _uiCanvas;

		//カウンター部分 CounterBack以下の要素が増えて行く
		private LegacyUIRawImage _blueCounterBack;
		private LegacyUIRawImage _blueCounterIcon;
		private LegacyUIRawImage _blueNameBack;
		private CustomText _blueName;

		private LegacyUIRawImage _redCounterBack;
		private LegacyUIRawImage _redCounterIcon;
		private LegacyUIRawImage _redNameBack;
		private CustomText _redName;
		
		/// <summary>
		/// Index 0 holds blue wins and index 1 red wins; GetVictoryCountByBattleColor casts the
		/// color enum straight to these indices.
		/// </summary>
		private int[] _victoryCounter;

		public LegacyUIAlstCardBattleVictoryCounter(UICanvas uiCanvas, LegacyUICreator uiCreator)
		{
			_uiCanvas = uiCanvas;

			// アニメーションコンポーネント生成　一番親となるアニメーションオブジェクトはそれぞれ閉じておく
			_rootObject = new LegacyUIAnimationObjectNew(_uiCanvas.canvasTransform, "");
			_rootObject.SetAnchor(RectTransformAnchor.Top);
			_rootObject.SetSize(Width, Height);
			RectTransform parentTransform = _rootObject.GetTransform();

			UnityEngine.Object res_start = UIResource.getResource( UIResource.NUM.LOGO_RES_START );
			//カウンターの背景(黒)
			_blueCounterBack = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Tile, uiCreator);
			_blueCounterBack.SetParent(parentTransform);
			_blueCounterBack.SetAnchor(RectTransformAnchor.TopLeft);
			_blueCounterBack.SetImage(res_start);
			_blueCounterBack.SetUVPixel(896, 272, 16, 16);
			// Three cells wide (48), one cell for each win that ends the battle.
			_blueCounterBack.SetSize((CounterSize*3), CounterSize);
			_blueCounterBack.SetPosition(CounterFirstPosX - 24, CounterOffsetY);
			_blueCounterBack.SetColor(new Color32(60, 60, 60, 255));

			_redCounterBack = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Tile, uiCreator);
			_redCounterBack.SetParent(parentTransform);
			_redCounterBack.SetAnchor(RectTransformAnchor.TopRight);
			_redCounterBack.SetImage(res_start);
			_redCounterBack.SetUVPixel(896, 272, 16, 16);
			_redCounterBack.SetSize((CounterSize*3), CounterSize);
			_redCounterBack.SetPosition(-CounterFirstPosX + 24, CounterOffsetY);
			_redCounterBack.SetColor(new Color32(60, 60, 60, 255));

			//名前の後ろに表示する 継ぎ足して増やしていく関係上、順番に意味があることに注意
			_blueCounterIcon = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Tile, uiCreator);
			_blueCounterIcon.SetParent(parentTransform);
			_blueCounterIcon.SetAnchor(RectTransformAnchor.TopLeft);
			_blueCounterIcon.SetImage(res_start);
			_blueCounterIcon.SetUVPixel(848, 272, 16, 16);
			// Starts zero wide, so no wins show until SetVictoryCount stretches it.
			_blueCounterIcon.SetSize(0, CounterSize);
			_blueCounterIcon.SetPosition(CounterFirstPosX, CounterOffsetY);
			
			_redCounterIcon = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Tile, uiCreator);
			_redCounterIcon.SetParent(parentTransform);
			_redCounterIcon.SetAnchor(RectTransformAnchor.TopRight);
			_redCounterIcon.SetImage(res_start);
			_redCounterIcon.SetUVPixel(880, 272, 16, 16);
			_redCounterIcon.SetSize(0, CounterSize);
			_redCounterIcon.SetPosition(-CounterFirstPosX, CounterOffsetY);

			//キャラ名の表示背景
			_blueNameBack = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_blueNameBack.SetParent(parentTransform);
			_blueNameBack.SetAnchor(RectTransformAnchor.BottomLeft);
			_blueNameBack.SetImage(res_start);
			_blueNameBack.SetUVPixel(144, 328, 40, 40);
			_blueNameBack.SetNinePatchBorder(CounterSize, 0, CounterSize, 0);	// 角丸
			_blueNameBack.SetSize(128, 48);
			// Reuses the Height constant (64) as the horizontal offset of the name plate from the
			// bottom-left corner.
			_blueNameBack.SetPosition(Height, 24);

			_redNameBack = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_redNameBack.SetParent(parentTransform);
			_redNameBack.SetAnchor(RectTransformAnchor.BottomRight);
			_redNameBack.SetImage(res_start);
			_redNameBack.SetUVPixel(144, 328, 40, 40);
			_redNameBack.SetNinePatchBorder(CounterSize, 0, CounterSize, 0);	// 角丸
			_redNameBack.SetSize(128, 48);
			_redNameBack.SetPosition(-Height, 24);

			//キャラ名
			_blueName = uiCreator.CreateClipRectText();
			_blueName.rectTransform.SetParent(_blueNameBack.GetRectTransform(),false);
			_blueName.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_blueName.alignment = TextAnchor.MiddleCenter;
			_blueName.fontSize = 24;
			_blueName.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_blueName.SetPosition(0, 0);
			_blueName.text = "あかさたな";

			_redName = uiCreator.CreateClipRectText();
			_redName.rectTransform.SetParent(_redNameBack.GetRectTransform(),false);
			_redName.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_redName.alignment = TextAnchor.MiddleCenter;
			_redName.fontSize = 24;
			_redName.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_redName.SetPosition(0, 0);
			_redName.text = "あかさたな";

			_victoryCounter = new int[2] { 0, 0 };
		}

		public void SetActive(bool b)
		{
			if (_rootObject.IsActive() != b)
			{
				_rootObject.SetActive(b);
			}
		}

		public void LocateObject()
		{
			_rootObject.SetPosition(0, -60);
		}

		public void Destroy()
		{
			if (_rootObject != null)
			{
				// Only the root is destroyed here; every image and text was parented under its
				// transform or under a name plate beneath it.
				_rootObject.Destroy();
				_rootObject = null;
			}
		}

		public void SetVictoryCount(int blue, int red)
		{
			_victoryCounter[0] = blue;
			_victoryCounter[1] = red;

			// Example: blue = 2 gives a 32-wide strip at x = 122 - 16 = 106; each extra win adds
			// 16 to the width and moves the strip 8 left. Counts are not clamped, so values above
			// 3 grow past the 48-wide track.
			_blueCounterIcon.SetSize((blue * CounterSize), CounterSize);
			_blueCounterIcon.SetPosition(CounterFirstPosX - ((CounterSize / 2) * blue), CounterOffsetY);
			
			_redCounterIcon.SetSize((red * CounterSize), CounterSize);
			// Mirror of the blue case: red = 1 gives a 16-wide strip at x = -122 + 8 = -114 from
			// the right anchor.
			_redCounterIcon.SetPosition(-CounterFirstPosX + ((CounterSize / 2) * red), CounterOffsetY);
		}

		public int GetVictoryCountByBattleColor(AlstCardBattleColor battleColor)
		{
			// The color's integer value must be 0 or 1, because anything else indexes outside the
			// two-element array.
			return _victoryCounter[(int)battleColor];
		}

		public AlstCardBattleUtility.BattleResult GetBattleResultByBattleColor(AlstCardBattleColor battleColor)
		{
			int victoryCount = GetVictoryCountByBattleColor(battleColor);
			int loseCount = GetVictoryCountByBattleColor(AlstCardBattleUtility.GetReverseBattleColor(battleColor));

			// Win needs exactly 3 wins while the other side is not also at 3, and both at 3 is a
			// Draw. Every other case reports Lose, including an unfinished match at, say, 2 to 1.
			if (victoryCount == 3)
			{
				if (loseCount == 3)
				{
					return AlstCardBattleUtility.BattleResult.Draw;
				}
				else
				{
					return AlstCardBattleUtility.BattleResult.Win;
				}
			}
			else
			{
				return AlstCardBattleUtility.BattleResult.Lose;
			}
		}

		public bool GetIsBattleEnd()
		{
			//どちらかが3勝・・・
			if ((_victoryCounter[0] == 3) || (_victoryCounter[1] == 3))
			{
				return true;
			}
			return false;
		}
	}
}
