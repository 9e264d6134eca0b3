using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// Shows reserved popup messages one at a time, in the order reserved: a balloon over a
	/// character, or a tutorial message at the screen's edge. The next one opens once the current
	/// one has closed; a tutorial message replaces one still shown.
	/// </summary>
	public class UIPopupMessageManager : UIBase
	{
		private class Reserved
		{
			public UIPopupMessage.MESSAGE_TYPE type;
			public Character character;
			public string message;
			public float autoCloseTime;
			public UIPopupMessage.CloseCallback closeCallback;
			public PartnerActionTalkData.ChoiceData[] choices;
			public UIPopupMessage.TalkCallback choiceCallback;
		}

		private Queue<Reserved> reservedQueue = new Queue<Reserved>();
		private UIPopupMessage current;
		private UIPopupMessage.MESSAGE_TYPE currentType;

		public UIPopupMessageManager(UICanvas _uiCanvas) : base(_uiCanvas)
		{
		}

		/// <summary>
		/// A balloon over a character, closed by a tap on it.
		/// </summary>
		public void setReservedDefault(Character character, string message)
		{
			reserve(UIPopupMessage.MESSAGE_TYPE.DEFAULT, character, message, -1, null);
		}

		/// <summary>
		/// A balloon over a character that closes by itself after the given seconds.
		/// </summary>
		public void setReservedMapMessage(Character character, string message, float time)
		{
			reserve(UIPopupMessage.MESSAGE_TYPE.NPC_TALK, character, message, time, null);
		}

		/// <summary>
		/// A message at the screen's edge, not tied to a character; the callback runs when it closes.
		/// One still shown (the tutorial moved on without its closing) goes at once, without its callback.
		/// </summary>
		public void setReservedOutSideScreenMessage(string message, UIPopupMessage.CloseCallback closeCallback = null)
		{
			if (current != null && currentType == UIPopupMessage.MESSAGE_TYPE.TUTORIAL && !current.getSuspendFlag())
			{
				current.deleteOptionalUI();
				current.setDestroyImmediately();
				current = null;
			}
			reserve(UIPopupMessage.MESSAGE_TYPE.TUTORIAL, null, message, -1, closeCallback);
		}

		/// <summary>
		/// A partner's talk over a character, with its choices; callback gets the chosen index.
		/// </summary>
		public void setReservedTalk(Character character, string message, PartnerActionTalkData.ChoiceData[] choices, UIPopupMessage.TalkCallback callback, UIPopupMessage.CloseCallback closeCallback)
		{
			Reserved reserved = reserve(UIPopupMessage.MESSAGE_TYPE.DEFAULT, character, message, -1, closeCallback);
			reserved.choices = choices;
			reserved.choiceCallback = callback;
		}

		private Reserved reserve(UIPopupMessage.MESSAGE_TYPE type, Character character, string message, float autoCloseTime, UIPopupMessage.CloseCallback closeCallback)
		{
			Reserved reserved = new Reserved();
			reserved.type = type;
			reserved.character = character;
			reserved.message = message;
			reserved.autoCloseTime = autoCloseTime;
			reserved.closeCallback = closeCallback;
			reservedQueue.Enqueue(reserved);
			return reserved;
		}

		protected override void updateNormal()
		{
			if (current != null && current.getSuspendFlag())
			{
				current.deleteOptionalUI();
				current.setDestroyImmediately();
				current = null;
			}
			if (current == null && reservedQueue.Count > 0)
			{
				open(reservedQueue.Dequeue());
			}
		}

		private void open(Reserved reserved)
		{
			current = new UIPopupMessage(uiCanvas, reserved.type);
			currentType = reserved.type;
			addOptionalUIAndInstantiate(current);
			current.setWindowBackGround();
			current.setMessage(reserved.message);
			current.setCharacter(reserved.character);
			current.setAutoCloseTime(reserved.autoCloseTime);
			current.setCloseCallBack(reserved.closeCallback);
			for (int i = 0; reserved.choices != null && i < reserved.choices.Length; i++)
			{
				current.setChoice(i, reserved.choices[i].choice);
			}
			current.setChoiceCallBack(reserved.choiceCallback);
			current.setStartPosition();
		}

		/// <summary>
		/// Drops the shown message and every reserved one, without their callbacks.
		/// </summary>
		public void deleteAll()
		{
			reservedQueue.Clear();
			if (current != null)
			{
				current.deleteOptionalUI();
				current.setDestroyImmediately();
				current = null;
			}
		}

		/// <summary>
		/// A tap on the shown message closes it; answers whether the tap was taken.
		/// </summary>
		public bool OnPointerClick(Vector2 position, Camera camera)
		{
			if (current == null || current.getSuspendFlag())
			{
				return false;
			}
			UICoordinateSystem coords = uiCanvas.getCoords();
			int tapX = coords.convertFromActualScreenX((int)position.x);
			int tapY = coords.convertFromActualScreenY((int)position.y);
			if (tapX < current.getLeftX() || tapX > current.getRightX() || tapY < current.getTopY() || tapY > current.getBottomY())
			{
				return false;
			}
			current.buttonPush = true;
			return true;
		}
	}
}
