/*
 * Keeps one blackjack participant's cards and shows their total as a text label that floats beside
 * the cards. AddCard appends each card's parameters to _hand and creates a matching BlackjackCard
 * in _cardList. The totals come only from _hand. The card visuals and their animations are driven
 * through _cardList. RefleshHandSum moves the label next to the first card and fills in the bust,
 * blackjack, soft or plain total. Clear resets the hand for the next round, and Destroy tears
 * everything down. The label stays hidden until SetHandSumVisiable(true) is called.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	public class BlackjackHand
	{
		/// <summary>
		/// Any total at or above this value is a bust, so 21 is the highest total that still
		/// counts.
		/// </summary>
		private const int BustNum = 22;
		private const int BlackjackNum = 21;
		/// <summary>
		/// _hand and _cardList are parallel lists kept index for index: AddCard appends to both,
		/// and Clear and Destroy empty both.
		/// </summary>
		private List<CasinoCardParameter> _hand;
		private CasinoBlackjackActionType _holder;
		private List<BlackjackCard> _cardList;
		private LegacyUIAnimationObjectNew _animObject;
		private LegacyUIRawImage _baseImage;
		private CustomText _handSumText;
		private GameObject _rootObject;
		private UICanvas _uiCanvas;
		private LegacyUICreator _uiCreator;
		private CasinoCardResourceCache _resource;
		private FieldMessageResource _message;
		public delegate void RefleshHandSumCallBack();
		private BlackjackGame.UnlockCallBack _animationEndCallback;

		public BlackjackHand(UICanvas uiCanvas, LegacyUICreator uiCreator,
							CasinoCardResourceCache resource, CasinoBlackjackActionType holder,
							BlackjackGame.UnlockCallBack animationEndCallback,
							FieldMessageResource message)
		{
			_uiCanvas = uiCanvas;
			_uiCreator = uiCreator;
			_resource = resource;
			_message = message;
			_hand = new List<CasinoCardParameter>();
			_cardList = new List<BlackjackCard>();
			_animationEndCallback = animationEndCallback;
			_holder = holder;
			_rootObject = new GameObject();

			// In portrait the card root is shifted 0.18 units left. LocateObjects applies this
			// offset again, so a change of orientation takes effect the next time the label is
			// placed.
			if(Hardware.IsLandscape() == true)
			{
				_rootObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			}
			else
			{
				_rootObject.transform.localPosition = new Vector3(-0.18f, 0.0f, 0.0f);
			}
			_animObject = new LegacyUIAnimationObjectNew(_uiCanvas.canvasTransform, "");
			// Anchoring at the left-bottom corner lets LocateObjects use viewport fractions
			// multiplied by the canvas size directly as the label position.
			_animObject.SetAnchor(RectTransformAnchor.Left | RectTransformAnchor.Bottom);
			_animObject.SetSize(100.0f,40.0f);

			RectTransform rootTransform	= _animObject.GetTransform();
			Object textureResource	= UIResource.getResource(UIResource.NUM.LOGO_RES_START);
			_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_baseImage.SetParent(rootTransform);
			_baseImage.SetAnchor(RectTransformAnchor.Center);
			_baseImage.SetImage(textureResource);
			_baseImage.SetUVPixel(144, 328, 40, 40);
			_baseImage.SetNinePatchBorder(16, 0, 16, 0);
			_baseImage.SetSize(100.0f, 40.0f);

			_handSumText = uiCreator.CreateClipRectText();
			_handSumText.rectTransform.SetParent(rootTransform, false);
			_handSumText.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_handSumText.alignment = TextAnchor.MiddleCenter;
			_handSumText.fontSize = 24;
			_handSumText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_handSumText.SetPosition(0.0f, 0.0f);
			_animObject.SetActive(false);
		}

		public void Update()
		{
			for (int i = 0; i < _cardList.Count; i++)
			{
				_cardList[i].Update();
			}
		}

		public void Destroy()
		{
			_hand.Clear();
			_hand = null;
			for (int i = 0; i < _cardList.Count; i++)
			{
				_cardList[i].Destroy();
				_cardList[i] = null;
			}
			_cardList.Clear();
			_cardList = null;

			if (_animObject != null)
			{
				_animObject.Destroy();
				_animObject = null;
			}
			if (_rootObject != null)
			{
				Object.DestroyImmediate(_rootObject);
				_rootObject = null;
			}
		}
		public void LocateObjects()
		{
			// With no cards there is no reference position, and this return also keeps
			// _cardList[0] from being read on an empty list.
			if (_cardList.Count == 0) { return; }

			if(Hardware.IsLandscape() == true)
			{
				_rootObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			}
			else
			{
				_rootObject.transform.localPosition = new Vector3(-0.18f, 0.0f, 0.0f);
			}
			// The label sits behind and to the left of the first card, by 0.1 more units in
			// landscape or 0.22 in portrait. The world point is turned into viewport coordinates
			// (0 to 1), which are then scaled by the canvas width and height.
			var topCardPos = _cardList[0].GetPosition();
			topCardPos += new Vector3(-0.15f, 0.0f, 0.225f);
			if(Hardware.IsLandscape() == true)
			{
				topCardPos.x -= 0.1f;
			}
			else
			{
				topCardPos.x -= 0.22f;
			}
			var viewportPos = CameraManager.Camera.WorldToViewportPoint(topCardPos);
			_animObject.SetPosition(_uiCanvas.getWidth() * viewportPos.x, _uiCanvas.getHeight() * viewportPos.y);
		}
		public void Clear()
		{
			_hand.Clear();
			for (int i = 0; i < _cardList.Count; i++)
			{
				_cardList[i].Destroy();
				_cardList[i] = null;
			}
			_cardList.Clear();
			// A busted hand leaves the label red, so the colour is reset here and the next round
			// starts white.
			_handSumText.color = UIGlobal.IMAGE_COLOR_WHITE;
			SetHandSumVisiable(false);
		}
		public void AddCard(CasinoCardParameter card)
		{
			_hand.Add(card);
			// _hand.Count is read after the Add, so the new card receives its 1-based position in
			// the hand.
			_cardList.Add(new BlackjackCard(_rootObject.transform, _uiCreator, _resource, card, _holder,
											_hand.Count, _animationEndCallback));
		}
		public int GetHandNum() { return _hand.Count; }
		/// <summary>
		/// sum1 counts every ace as 1, and cards 10 and up count as 10. sum2 is the soft total with
		/// one ace counted as 11. It is -1 when there is no ace or when the soft total would bust.
		/// For example, ace and 6 give sum1 7 and sum2 17. Ace, ace and 9 give 11 and 21. Ace, 10
		/// and 5 give 16, and sum2 becomes -1 because 26 busts.
		/// </summary>
		public void GetHandSum(out int sum1, out int sum2)
		{
			sum1 = -1;
			sum2 = -1;
			int notAceHandSum = 0;
			int aceHandNum = 0;
			for (int i = 0; i < _hand.Count; i++)
			{
				if (_hand[i].number == 1)
				{
					aceHandNum++;
				}
				else
				{
					notAceHandSum += GetCardNumberConverted(_hand[i].number);
				}
			}

			if (aceHandNum == 0)
			{
				sum1 = notAceHandSum;
				return;
			}

			// If counting every ace as 1 already reaches 22, no soft total is possible.
			if (BustNum <= (notAceHandSum + aceHandNum))
			{
				sum1 = notAceHandSum + aceHandNum;
				return;
			}
			sum1 = notAceHandSum + aceHandNum;
			// Only one ace may count as 11, because two would add 22 on their own.
			sum2 = notAceHandSum + (aceHandNum - 1) + 11;
			if (BustNum <= sum2)
			{
				sum2 = -1;
				return;
			}
			return;
		}
		public bool IsBust() { int sum1, sum2; GetHandSum(out sum1, out sum2); return BustNum <= sum1; }
		public bool IsOver17()
		{
			int sum1, sum2; GetHandSum(out sum1, out sum2);
			// A soft 17 counts here: ace and 6 gives sum1 7, but sum2 is 17.
			return (17 <= sum1) || ((17 <= sum2) && (sum2 < BustNum));
		}
		public bool IsHandSumIs21() { int sum1, sum2; GetHandSum(out sum1, out sum2); return (sum1 == BlackjackNum) || (sum2 == BlackjackNum); }
		private int GetCardNumberConverted(int number) { return ((10 <= number) ? (10) : (number)); }
		/// <summary>
		/// The caller must ensure at least one card has been added. The top card is the one added
		/// most recently.
		/// </summary>
		public BlackjackCard GetTopCard() { return _cardList[_cardList.Count - 1]; }
		public BlackjackCard GetCardByIndex(int index)
		{
			if (index < 0)
			{ return null; }
			if (_cardList.Count <= index)
			{
				return null;
			}
			return _cardList[index];
		}
		public bool IsExistNotAnimationEndCard()
		{
			bool isExistAnimationEndCard = false;
			for (int i = 0; i < _cardList.Count; i++)
			{
				if (!_cardList[i].IsAllAnimationEnd())
				{
					isExistAnimationEndCard = true;
					break;
				}
			}
			return isExistAnimationEndCard;
		}
		/// <summary>
		/// Each overload starts at most one card: the first one whose animation has not ended and
		/// is not already running. Repeated calls therefore animate the cards in the order they
		/// were dealt.
		/// </summary>
		public void StartAnimationOneCard(bool isAllAnimationPlay) { for (int i = 0; i < _cardList.Count; i++) { if ((!_cardList[i].IsAllAnimationEnd()) && (!_cardList[i].IsAnimation())) { _cardList[i].StartMoveAnimation(isAllAnimationPlay); break; } } }
		/// <summary>
		/// This overload hands RefleshHandSum to the card, so the label can be updated from that
		/// card's animation.
		/// </summary>
		public void StartAnimationOneCard(bool isAllAnimationPlay, bool isRefleshCallback, float delayTime) { for (int i = 0; i < _cardList.Count; i++) { if ((!_cardList[i].IsAllAnimationEnd()) && (!_cardList[i].IsAnimation())) { _cardList[i].StartMoveAnimation(isAllAnimationPlay, RefleshHandSum, delayTime); break; } } }
		public void StartAnimationOneCard(bool isAllAnimationPlay, float delayTime) { for (int i = 0; i < _cardList.Count; i++) { if ((!_cardList[i].IsAllAnimationEnd()) && (!_cardList[i].IsAnimation())) { _cardList[i].StartMoveAnimation(isAllAnimationPlay, delayTime); break; } } }
		public void SetHandSumVisiable(bool b) { _animObject.SetActive(b); }
		/// <summary>
		/// The label is repositioned first, then exactly one text is chosen in this order: bust,
		/// 21, soft pair, plain total. Each case also sets a matching background width. This method
		/// does not change whether the label is visible.
		/// </summary>
		public void RefleshHandSum()
		{
			LocateObjects();
			int sum1, sum2;
			GetHandSum(out sum1, out sum2);
			if (IsBust())
			{
				_handSumText.text = _message.casinoMessage.GetMessage(CasinoMessageType.BLACKJACK_BUST);
				_handSumText.color = UIGlobal.IMAGE_COLOR_RED;
				_baseImage.SetSize(92f, 40f);
				if (_holder == CasinoBlackjackActionType.Player)
				{
					SoundManager.PlaySE(SoundID.CommonSEName.cmn_casino_bust);
				}
				return;
			}
			if ((sum1 == BlackjackNum) || (sum2 == BlackjackNum))
			{
				// A 21 made from exactly two cards shows the blackjack message. A 21 reached with
				// more cards just shows "21".
				if (2 == _hand.Count)
				{
					_handSumText.text = _message.casinoMessage.GetMessage(CasinoMessageType.BLACKJACK_BLACKJACK);
					_baseImage.SetSize(148f, 40);
					if (_holder == CasinoBlackjackActionType.Player)
					{
						SoundManager.PlaySE(SoundID.CommonSEName.cmn_casino_blackjack);
					}
				}
				else
				{
					_handSumText.text = BlackjackNum.ToString();
					_baseImage.SetSize(64f, 40);
				}
				return;
			}
			// A soft hand that has not busted shows both totals through the format message, for
			// example 7 and 17.
			if (sum2 != -1)
			{
				_handSumText.text = TextUtil.Replace(_message.casinoMessage.GetMessage(CasinoMessageType.BLACKJACK_HANDSUM_FORMAT), sum1.ToString(), sum2.ToString());
				_baseImage.SetSize(92f, 40);
				return;
			}
			_handSumText.text = sum1.ToString();
			_baseImage.SetSize(64f, 40);
		}
	}
}
