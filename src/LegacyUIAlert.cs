/*
 * Draws a dialog box as a single Unity UI mesh made of a top strip, a middle band and, when
 * actions exist, a bottom row of button segments whose texture rows change for the selected
 * button. Each added action gets a text label, either taken from a pool or cloned from the title,
 * and a ButtonInfo that stores the hit rectangle computed for it while the mesh is built.
 * OnPopulateMesh fills those rectangles and sets _updateText, so the next Update moves the labels
 * to match. Pointer and keyboard handlers move _selectButtonIndex, and Decide runs the selected
 * action's callback. Keyboard input is read only while a BoxCollider2D exists and is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Sprites;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUIAlert : LegacyUIImage, IPointerDownHandler, IPointerUpHandler, IDragHandler, IPointerEnterHandler, IPointerExitHandler
	{
		public void SetTitle(string title)
		{
			_title.SetFontSize(32);
			_title.text = title;
		}

		/// <summary>
		/// Uses a fixed default label color and hands the work to the overload below.
		/// </summary>
		public void AddAction(LegacyUIAlertAction action)
		{
			AddAction(action, new UnityEngine.Color(0x14 / 255.0f, 0x93 / 255.0f, 0xff / 255.0f, 1.0f));
		}

		/// <summary>
		/// Reuses a pooled label when one exists, otherwise clones the title label under the same
		/// parent. It then records the action and label together; their position in _buttonInfos is
		/// the button index used for selection, drawing and hit testing.
		/// </summary>
		public void AddAction(LegacyUIAlertAction action, Color textColor)
		{
			CustomText text;
			{
				if (_textPool.Count > 0)
				{
					// Takes the first pooled label and re-enables it, since RemoveActoinAll
					// disabled it.
					text = _textPool[0];
					_textPool.Remove(text);
					text.enabled = true;
				}
				else
				{
					text = UnityEngine.Object.Instantiate(_title);
					text.rectTransform.SetParent(_title.rectTransform.parent, false);
					text.SetFontSize(46);
				}
			}
			text.color = textColor;
			text.text = action.title;
			_buttonInfos.Add(new ButtonInfo(action, text));
		}

		/// <summary>
		/// Labels are disabled and pooled rather than destroyed, so a later AddAction can reuse
		/// them.
		/// </summary>
		public void RemoveActoinAll()
		{
			for (int i = 0, size = _buttonInfos.Count; i < size; ++i)
			{
				ButtonInfo info = _buttonInfos[i];
				info.text.enabled = false;
				_textPool.Add(info.text);
			}
			_buttonInfos.Clear();
		}

		/// <summary>
		/// Marking vertices dirty makes Unity rebuild the mesh, which is how the highlighted
		/// segment changes. The value -1 means nothing is selected.
		/// </summary>
		public void SetSelectButtonIndex(int index)
		{
			_selectButtonIndex = index;
			SetVerticesDirty();
		}

		public int GetSelectButtonIndex()
		{
			return _selectButtonIndex;
		}

		public void SetUserInteractionEnabled(bool b)
		{
			if (GetBoxCollider() != null) GetBoxCollider().enabled = b;
		}

		/// <summary>
		/// Reports false when there is no BoxCollider2D; Update uses this to decide whether
		/// keyboard input is read.
		/// </summary>
		public bool IsUserInteractionEnabled()
		{
			return GetBoxCollider() != null ? GetBoxCollider().enabled : false;
		}

		/// <summary>
		/// Changes only the alpha and keeps each color's RGB, on the background, the title and
		/// every current button label; pooled labels are not touched.
		/// </summary>
		public void SetAlpha(float a)
		{
			{
				Color color = base.color;
				color.a = a;
				base.color = color;
			}
			{
				Color color = _title.color;
				color.a = a;
				_title.color = color;
			}
			for (int i = 0, size = _buttonInfos.Count; i < size; ++i)
			{
				ButtonInfo info = _buttonInfos[i];
				{
					Color color = info.text.color;
					color.a = a;
					info.text.color = color;
				}
			}
		}

		/// <summary>
		/// A press marks the button under the pointer as both pushed and selected; outside every
		/// button both become -1.
		/// </summary>
		public void OnPointerDown(PointerEventData e)
		{
			int index = GetNearButtonIndex(e);
			_pushButtonIndex = index;
			SetSelectButtonIndex(index);
		}

		/// <summary>
		/// Release always goes through Decide, which runs a callback only if a button is still
		/// selected and then clears the pushed index.
		/// </summary>
		public void OnPointerUp(PointerEventData e)
		{
			UITest.OnPointClick(gameObject);
			Decide();
		}

		/// <summary>
		/// While dragging, the highlight follows whether the pointer is over the originally pushed
		/// button: leaving it clears the selection and returning restores it. Moving onto a
		/// different button never selects that button.
		/// </summary>
		public void OnDrag(PointerEventData e)
		{
			int index = GetNearButtonIndex(e);
			if (index != _pushButtonIndex)
			{
				if (_selectButtonIndex != -1)
				{
					SetSelectButtonIndex(-1);
				}
			}
			else
			{
				if (_selectButtonIndex == -1)
				{
					SetSelectButtonIndex(_pushButtonIndex);
				}
			}
		}

		/// <summary>
		/// With no press in progress, entering clears any selection. During a press it restores the
		/// pushed button only if the pointer is back over it.
		/// </summary>
		public void OnPointerEnter(PointerEventData e)
		{
			if (_pushButtonIndex == -1)
			{
				if (_selectButtonIndex != -1)
				{
					SetSelectButtonIndex(-1);
				}
			}
			else
			{
				if (_selectButtonIndex == -1)
				{
					int index = GetNearButtonIndex(e);
					if (index == _pushButtonIndex)
					{
						SetSelectButtonIndex(_pushButtonIndex);
					}
				}
			}
		}

		/// <summary>
		/// Leaving clears the selection whether or not a press is in progress; the pushed index is
		/// kept so that re-entry can restore it.
		/// </summary>
		public void OnPointerExit(PointerEventData e)
		{
			if (_pushButtonIndex == -1)
			{
				if (_selectButtonIndex != -1)
				{
					SetSelectButtonIndex(-1);
				}
			}
			else
			{
				if (_selectButtonIndex != -1)
				{
					SetSelectButtonIndex(-1);
				}
			}
		}

		/// <summary>
		/// The title label must sit on the first child. AddAction clones it, so it has to be found
		/// before any action is added.
		/// </summary>
		protected override void Awake()
		{
			_title = transform.GetChild(0).GetComponent<CustomText>();
		}

		/// <summary>
		/// Label positioning waits for this Update because the button rectangles are only known
		/// after OnPopulateMesh has run.
		/// </summary>
		protected void Update()
		{
			if (_updateText)
			{
				UpdateText();
				_updateText = false;
			}
			if (IsUserInteractionEnabled())
			{
				Control();
			}
		}

		/// <summary>
		/// Builds the quads in local layout units, with UVs taken from the sprite's outer UV
		/// rectangle. Pixel offsets into the sprite become UV offsets by multiplying by uvWidth or
		/// uvHeight, the size of one texel of the main texture. Nothing is built when there is no
		/// sprite.
		/// </summary>
		protected override void OnPopulateMesh(VertexHelper vh)
		{
			Sprite overrideSprite = GetOverrideSprite();
			if (overrideSprite == null)
			{
				return;
			}
			Vector4 border = Vector4.zero;
			Vector2 spriteSize = overrideSprite != null ? new Vector2(overrideSprite.rect.width, overrideSprite.rect.height) : Vector2.zero;
			Rect frameRect = GetPixelAdjustedRect();
			int spriteW = Mathf.RoundToInt(spriteSize.x);
			int spriteH = Mathf.RoundToInt(spriteSize.y);
			// With border at zero this yields (0, 0, 1, 1), so fixedBorder ends up holding the
			// frame's left, bottom, right and top edges.
			Vector4 fixedBorder = new Vector4(border.x / spriteW, border.y / spriteH, (spriteW - border.z) / spriteW, (spriteH - border.w) / spriteH);
			fixedBorder = new Vector4(
				frameRect.x + frameRect.width * fixedBorder.x,
				frameRect.y + frameRect.height * fixedBorder.y,
				frameRect.x + frameRect.width * fixedBorder.z,
				frameRect.y + frameRect.height * fixedBorder.w);

			float uvWidth = 1.0f / mainTexture.width;
			float uvHeight = 1.0f / mainTexture.height;
			Vector4 uvRect = overrideSprite != null ? DataUtility.GetOuterUV(overrideSprite) : Vector4.zero;
			Vector2 v0, v1, uv0, uv1;
			Color32 color32 = color;

			vh.Clear();
			// Flags that the label positions must be recomputed from the rectangles written below.
			_updateText = true;

			// Top strip: 42 units tall along the frame's top edge and split into a left corner, a
			// stretched middle and a right corner, using the sprite's top 32 rows.
			v0.x = fixedBorder.x;
			v0.y = fixedBorder.y;
			v1.x = fixedBorder.z;
			v1.y = fixedBorder.w;
			uv0.x = uvRect.x;
			uv0.y = uvRect.y;
			uv1.x = uvRect.z;
			uv1.y = uvRect.w;
			v0.y = v1.y - TopH;
			uv0.y += (spriteSize.y - TopUVH) * uvHeight;
			v1.x = v0.x + TopW;
			uv1.x -= (32.0f + 32.0f) * uvWidth;
			AddQuad(vh, v0, v1, color32, uv0, uv1);
			v0.x += TopW;
			v1.x = fixedBorder.z - RightTopW;
			uv0.x = uvRect.x + LeftTopUVW * uvWidth;
			uv1.x = uvRect.z - RightTopUVW * uvWidth;
			AddQuad(vh, v0, v1, color32, uv0, uv1);
			v0.x = v1.x;
			v1.x += RightTopW;
			uv0.x = uvRect.x + (32.0f + 32.0f) * uvWidth;
			uv1.x = uvRect.z;
			AddQuad(vh, v0, v1, color32, uv0, uv1);

			// Middle band: everything between the 100-unit bottom row and the 42-unit top strip,
			// again drawn as left, middle and right quads.
			v0.x = fixedBorder.x;
			v0.y = fixedBorder.y;
			v1.x = fixedBorder.z;
			v1.y = fixedBorder.w;
			uv0.x = uvRect.x;
			uv0.y = uvRect.y;
			uv1.x = uvRect.z;
			uv1.y = uvRect.w;
			v0.y += BottomH;
			v1.y -= TopH;
			uv0.y += (spriteSize.y - (TopUVH + CenterUVH)) * uvHeight;
			uv1.y -= 32.0f * uvHeight;
			v1.x = v0.x + LeftTopW;
			uv1.x = uvRect.z - (32.0f + 32.0f) * uvWidth;
			AddQuad(vh, v0, v1, color32, uv0, uv1);
			v0.x += LeftTopW;
			v1.x = fixedBorder.z - RightTopW;
			uv0.x = uvRect.x + LeftTopUVW * uvWidth;
			uv1.x = uvRect.z - RightTopUVW * uvWidth;
			AddQuad(vh, v0, v1, color32, uv0, uv1);
			v0.x = v1.x;
			v1.x += RightTopW;
			uv0.x = uvRect.x + (32.0f + 32.0f) * uvWidth;
			uv1.x = uvRect.z;
			AddQuad(vh, v0, v1, color32, uv0, uv1);

			// Bottom row, drawn only when there are actions. Each quad uses the texture rows
			// top..bottom when the button it belongs to is the selected one and
			// selectTop..selectBottom otherwise; this is how the highlight is shown.
			if (_buttonInfos.Count > 0)
			{
				v0.x = fixedBorder.x;
				v0.y = fixedBorder.y;
				v1.x = fixedBorder.z;
				v1.y = fixedBorder.w;
				uv0.x = uvRect.x;
				uv0.y = uvRect.y;
				uv1.x = uvRect.z;
				uv1.y = uvRect.w;
				float selectTop = uv0.y + (BottomUVH + 0.5f) * uvHeight;
				float selectBottom = uv1.y - (32.0f + 20.0f) * uvHeight;
				float top = uv0.y;
				float bottom = uv1.y - (spriteSize.y - BottomUVH + 0.5f) * uvHeight;
				// Left cap, 52 units wide, follows button 0's state.
				v1.x = v0.x + 52.0f;
				v1.y = v0.y + BottomH;
				uv1.x = uvRect.z - (spriteSize.x - 40.0f) * uvWidth;
				if (_selectButtonIndex != 0)
				{
					uv0.y = selectTop;
					uv1.y = selectBottom;
				}
				else
				{
					uv0.y = top;
					uv1.y = bottom;
				}
				AddQuad(vh, v0, v1, color32, uv0, uv1);
				// A single button spans the whole row: its rectangle runs from 0 to 52 + 52 +
				// middle width, which is the full frame width.
				if (_buttonInfos.Count < 2)
				{
					v0.x += 52.0f;
					v1.x = fixedBorder.z - 52.0f;
					uv0.x = uvRect.x + 40.0f * uvWidth;
					uv1.x = uv0.x + 4.0f * uvWidth;
					if (_selectButtonIndex != 0)
					{
						uv0.y = selectTop;
						uv1.y = selectBottom;
					}
					else
					{
						uv0.y = top;
						uv1.y = bottom;
					}
					AddQuad(vh, v0, v1, color32, uv0, uv1);

					// ButtonInfo is a class, so writing through info updates the stored element.
					ButtonInfo info = _buttonInfos[0];
					info.rect.x = 0.0f;
					info.rect.y = 0.0f;
					info.rect.z = info.rect.x + 52.0f + 52.0f + (v1.x - v0.x);
					info.rect.w = info.rect.y + BottomH;
				}
				else
				{
					// Each button body gets an equal share of the width left after both 52-unit
					// caps and an 8-unit divider between each pair. Example: a width of 600 with
					// two buttons gives w = (600 - 104 - 8) / 2 = 244.
					float w = fixedBorder.z - fixedBorder.x - (52.0f + 52.0f);
					w -= ButtonTextOffset * (_buttonInfos.Count - 1);
					w /= _buttonInfos.Count;
					v0.x += 52.0f;
					v1.x = v0.x + w;
					uv0.x = uvRect.x + 40.0f * uvWidth;
					uv1.x = uv0.x + 4.0f * uvWidth;
					if (_selectButtonIndex != 0)
					{
						uv0.y = selectTop;
						uv1.y = selectBottom;
					}
					else
					{
						uv0.y = top;
						uv1.y = bottom;
					}
					AddQuad(vh, v0, v1, color32, uv0, uv1);

					// Button 0 covers the left cap, its body and the first divider half; in the
					// 600-wide example its rectangle is 0..300.
					ButtonInfo prevInfo = _buttonInfos[0];
					ButtonInfo nextInfo = prevInfo;
					prevInfo.rect.x = 0.0f;
					prevInfo.rect.y = 0.0f;
					prevInfo.rect.z = prevInfo.rect.x + 52.0f + w + 4.0f;
					prevInfo.rect.w = prevInfo.rect.y + BottomH;

					// Each divider is two 4-unit halves, the left one shaded by button i-1 and the
					// right one by button i. It is followed by button i's body, which reuses the
					// right half's rows.
					for (int i = 1; i < _buttonInfos.Count; ++i)
					{
						v0.x = v1.x;
						v1.x = v0.x + 4.0f;
						uv0.x = uvRect.x + 43.0f * uvWidth;
						uv1.x = uv0.x + 4.0f * uvWidth;
						if (_selectButtonIndex != i - 1)
						{
							uv0.y = selectTop;
							uv1.y = selectBottom;
						}
						else
						{
							uv0.y = top;
							uv1.y = bottom;
						}
						AddQuad(vh, v0, v1, color32, uv0, uv1);

						v0.x = v1.x;
						v1.x = v0.x + 4.0f;
						uv0.x = uv1.x;
						uv1.x += 4.0f * uvWidth;
						if (_selectButtonIndex != i)
						{
							uv0.y = selectTop;
							uv1.y = selectBottom;
						}
						else
						{
							uv0.y = top;
							uv1.y = bottom;
						}
						AddQuad(vh, v0, v1, color32, uv0, uv1);

						v0.x = v1.x;
						v1.x = v0.x + w;
						uv0.x = uv1.x;
						uv1.x += 4.0f * uvWidth;
						AddQuad(vh, v0, v1, color32, uv0, uv1);

						// Each rectangle starts where the previous one ended and covers its body
						// plus the next divider half; in the example button 1 spans 300..548.
						float prevX = nextInfo.rect.z;
						nextInfo = _buttonInfos[i];
						nextInfo.rect.x = prevX;
						nextInfo.rect.y = 0.0f;
						nextInfo.rect.z = nextInfo.rect.x + w + 4.0f;
						nextInfo.rect.w = nextInfo.rect.y + BottomH;
					}
					// The last button also takes in the right cap, so the rectangles tile the full
					// width: 548 + 52 = 600 in the example.
					nextInfo.rect.z += 52.0f;
				}
				// Right cap, 52 units wide, follows the last button's state.
				v0.x = v1.x;
				v1.x = v0.x + 52.0f;
				uv0.x = uvRect.x + (spriteSize.x - 40.0f) * uvWidth;
				uv1.x = uvRect.z;
				if (_selectButtonIndex != _buttonInfos.Count - 1)
				{
					uv0.y = selectTop;
					uv1.y = selectBottom;
				}
				else
				{
					uv0.y = top;
					uv1.y = bottom;
				}
				AddQuad(vh, v0, v1, color32, uv0, uv1);
			}
		}

		/// <summary>
		/// Places each label at the centre of its button rectangle, raised by ButtonTextOffset, by
		/// subtracting half of sizeDelta from the bottom-left-based rectangle coordinates. The
		/// title is then centred in the middle band.
		/// </summary>
		private void UpdateText()
		{
			Vector2 sizeDelta = rectTransform.sizeDelta;
			Vector2 position = Vector2.zero;
			for (int i = 0; i < _buttonInfos.Count; ++i)
			{
				ButtonInfo info = _buttonInfos[i];
				Text text = info.text;
				RectTransform rect = text.rectTransform;
				position = sizeDelta * -0.5f;
				position.x += info.rect.x + ((info.rect.z - info.rect.x) * 0.5f);
				position.y += info.rect.y + ((info.rect.w - info.rect.y) * 0.5f);
				position.y += ButtonTextOffset;
				rect.anchoredPosition = position;
			}
			position.x = 0.0f;
			// This is the midpoint between the top strip's lower edge (h/2 - 42) and the bottom
			// row's upper edge (-h/2 + 100), which works out to 29 for any height h.
			position.y = sizeDelta.y * 0.5f - TopH + (TopH - (sizeDelta.y - BottomH)) * 0.5f;
			_title.rectTransform.anchoredPosition = position;
		}

		/// <summary>
		/// Converts the pointer to local coordinates and measures them from the rectangle's
		/// bottom-left, as ButtonInfo.rect is. It returns the first button whose half-open
		/// rectangle contains the point, or -1 when none does or the conversion fails.
		/// </summary>
		private int GetNearButtonIndex(PointerEventData e)
		{
			Vector2 localPosition;
			if (RectTransformExtension.ScreenPointToLocalPointInRectangle(rectTransform, e.position, e.pressEventCamera, out localPosition))
			{
				localPosition -= rectTransform.rect.position;
				for (int i = 0, size = _buttonInfos.Count; i < size; ++i)
				{
					ButtonInfo info = _buttonInfos[i];
					if (localPosition.x >= info.rect.x && localPosition.x < info.rect.z && localPosition.y >= info.rect.y && localPosition.y < info.rect.w)
					{
						return i;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Handles at most one key action per frame, checked in priority order: back, decide, then
		/// left or right.
		/// </summary>
		private void Control()
		{
			// The back action selects and decides button 0 only when there are one or two buttons.
			// With any other count it does nothing, but it still ends this frame's input handling.
			if (KeyConfig.ActionBackDown())
			{
				int index = _buttonInfos.Count;
				if (index == 1)
				{
					SetSelectButtonIndex(0);
					Decide();
				}
				else if (index == 2)
				{
					SetSelectButtonIndex(0);
					Decide();
				}
				return;
			}
			if (KeyConfig.ActionDown(KeyActionType.MenuDecide))
			{
				Decide();
				return;
			}
			// Left wins if both directions are pressed in the same frame.
			int delta = 0;
			if (KeyConfig.ActionDown(KeyActionType.MenuCursorMovementLeft))
			{
				--delta;
			}
			else if (KeyConfig.ActionDown(KeyActionType.MenuCursorMovementRight))
			{
				++delta;
			}
			if (delta == 0)
			{
				return;
			}
			// Movement wraps: with three buttons, left from 0 goes to 2 and right from 2 goes to
			// 0. With nothing selected, either direction selects 0.
			int newIndex = _selectButtonIndex;
			if (newIndex != -1)
			{
				int size = _buttonInfos.Count;
				newIndex += delta;
				if (newIndex < 0)
				{
					newIndex = size - 1;
				}
				else if (newIndex >= size)
				{
					newIndex = 0;
				}
			}
			else
			{
				newIndex = 0;
			}
			// The sound and redraw happen only on a real change; with a single button, right from
			// 0 wraps back to 0 and plays nothing.
			if (newIndex != _selectButtonIndex)
			{
				SoundManager.PlaySE(1002);
				SetSelectButtonIndex(newIndex);
			}
		}

		/// <summary>
		/// Clears the pushed index first, then runs the selected action's callback if it has one,
		/// and clears the selection after the callback returns.
		/// </summary>
		private void Decide()
		{
			_pushButtonIndex = -1;
			if (_selectButtonIndex != -1)
			{
				ButtonInfo info = _buttonInfos[_selectButtonIndex];
				if (info.action.callback != null)
				{
					info.action.callback(info.action);
				}
				SetSelectButtonIndex(-1);
			}
		}

		/// <summary>
		/// Looks the collider up once and caches it; while the lookup finds nothing it is retried
		/// on every call.
		/// </summary>
		private BoxCollider2D GetBoxCollider()
		{
			if (_collider == null)
			{
				_collider = GetComponent<BoxCollider2D>();
			}
			return _collider;
		}

		/// <summary>
		/// Sizes ending in W or H are layout units in the mesh. Those ending in UVW or UVH are
		/// pixel counts in the sprite, which OnPopulateMesh turns into UV offsets.
		/// </summary>
		private const float TopW = 42.0f;
		private const float TopUVW = 32.0f;
		private const float TopH = 42.0f;
		private const float TopUVH = 32.0f;
		private const float BottomH = 100.0f;
		private const float BottomUVH = 76.0f;
		private const float LeftTopW = 42.0f;
		private const float LeftTopUVW = 32.0f;
		private const float RightTopW = 42.0f;
		private const float RightTopUVW = 32.0f;
		private const float CenterUVH = 20.0f;
		private const float LeftBottomW = 52.0f;
		private const float LeftBottomUVW = 40.0f;
		private const float RightBottomW = 52.0f;
		private const float RightBottomUVW = 40.0f;
		private const float BorderW = 4.0f;
		private const float BorderUVW = 4.0f;
		private const float ButtonTextOffset = 8.0f;

		/// <summary>
		/// Links an action to its label and to the hit rectangle written by OnPopulateMesh. The
		/// rectangle is stored as (xMin, yMin, xMax, yMax) and measured from the frame's
		/// bottom-left.
		/// </summary>
		private class ButtonInfo
		{
			public LegacyUIAlertAction action;
			public Vector4 rect;
			public CustomText text;

			public ButtonInfo(LegacyUIAlertAction action, CustomText text)
			{
				this.action = action;
				this.rect = Vector4.zero;
				this.text = text;
			}
		}

		private CustomText _title;
		/// <summary>
		/// Set by OnPopulateMesh and cleared once Update has repositioned the labels.
		/// </summary>
		private bool _updateText;
		private BoxCollider2D _collider;
		private List<ButtonInfo> _buttonInfos = new List<ButtonInfo>();
		/// <summary>
		/// Disabled labels kept for reuse by AddAction.
		/// </summary>
		private List<CustomText> _textPool = new List<CustomText>();
		/// <summary>
		/// -1 means no selection.
		/// </summary>
		private int _selectButtonIndex = -1;
		/// <summary>
		/// The button pressed by the current pointer gesture, or -1 when there is none.
		/// </summary>
		private int _pushButtonIndex = -1;
	}
}
