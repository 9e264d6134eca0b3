/*
 * Shows a two-column trade confirmation popup: each column has a title bar and a scrolling list of
 * what one side offers, with arrows between the columns and confirm and cancel buttons below.
 * createObjects builds every part and ends with setDefaultPosition, which anchors the window near
 * the bottom of the screen; locateObjects then places all children relative to the window centre.
 * setReceiveItem fills one column from a trade packet, and getResult is polled to read the
 * buttons. The mode methods suspend or resume the confirm button and lay the parts out again,
 * because the button row changes shape with suspension.
 */
using System;


namespace Briletro
{
	public class UIFieldTradeOPCWindow : UIControllable
	{
		/// <summary>
		/// getResult returns YES for button 0 and NO for button 1.
		/// </summary>
		public enum BUTTON_RESULT
		{
			NONE = -1,
			YES,
			NO,
		};

		/// <summary>
		/// Sizes all the per-column arrays: index 0 is the left column and index 1 the right one;
		/// for menuButton, 0 is confirm and 1 is cancel.
		/// </summary>
		private const int INPUT_BUTTON_MAX = 2;

		private const int DEFAULT_WINDOW_WIDTH  = 688;
		private const int DEFAULT_WINDOE_HEIGHT = 352;

		private UIPopupWindowBackground uiBackground;
		private UIWrapImage[] uiImageTitleBase = new UIWrapImage[INPUT_BUTTON_MAX];
		private UIWrapText[] uiTextTitle = new UIWrapText[INPUT_BUTTON_MAX];
		private UISelectMenu2[] uiMenuItemList = new UISelectMenu2[INPUT_BUTTON_MAX];
		private UIWrapImage uiImageArrowLeft;
		private UIWrapImage uiImageArrowRight;
		private UIMenuButton[] menuButton = new UIMenuButton[INPUT_BUTTON_MAX];

		private FieldMessageResource message;

		/// <summary>
		/// When true, a screen size change keeps the current window position and only lays the
		/// parts out again; when false, the window goes back to its default anchor.
		/// </summary>
		private bool enableSetPosition;

		private BUTTON_RESULT result = BUTTON_RESULT.NONE;

		public UIFieldTradeOPCWindow(UICanvas _uiCanvas, FieldMessageResource message):base(_uiCanvas)
		{
			this.message = message;

			width  = DEFAULT_WINDOW_WIDTH;
			height = DEFAULT_WINDOE_HEIGHT;

			setOpenCloseAnimation(OPEN_CLOSE_ANIMATION.FADE);
		}

		public void setOPCName(string _str)
		{
			// Message 1633 is a template that receives the name and is shown in the right-hand
			// title, so this needs createObjects to have run first.
			string text = message.fieldMessage.GetMessage(1633);

			text = TextUtil.Replace(text, _str);

			uiTextTitle[1].setText(text);
		}

		protected override void createObjects()
		{
			UIResource.NUM uiResNum = UIPreset.GetCommonTexture();
			uiBackground = new UIPopupWindowBackground(uiCanvas);
			uiBackground.setTitle(message.fieldMessage.GetMessage(1632));
			uiBackground.setShowBottomLine(true);
			addOptionalUIAndInstantiate(uiBackground);

			uiImageArrowLeft = new UIWrapImage(uiCanvas);
			addOptionalUIAndInstantiate(uiImageArrowLeft);
			uiImageArrowLeft.setImage(UIResource.getResource(uiResNum));
			// Both arrows use the same 24x32 source region; the right one is rotated 180 degrees,
			// and both start suspended.
			uiImageArrowLeft.setUVPixel(648, 744, 24, 32);
			uiImageArrowLeft.setSize(24, 32);
			uiImageArrowLeft.setIndependentResumeFlag(true);
			uiImageArrowLeft.setSuspendImmediately();

			uiImageArrowRight = new UIWrapImage(uiCanvas);
			addOptionalUIAndInstantiate(uiImageArrowRight);
			uiImageArrowRight.setImage(UIResource.getResource(uiResNum));
			uiImageArrowRight.setUVPixel(648, 744, 24, 32);
			uiImageArrowRight.setSize(24, 32);
			uiImageArrowRight.setRotation(0f, 0f, 180f);
			uiImageArrowRight.setIndependentResumeFlag(true);
			uiImageArrowRight.setSuspendImmediately();

			for (int i=0;i<uiImageTitleBase.Length;i++)
			{
				UIWrapImage wrapImage = new UIWrapImage(uiCanvas, UICanvas.PARTS_TYPE.NINE_PATCH);
				addOptionalUIAndInstantiate(wrapImage);
				wrapImage.setImage(UIResource.getResource(uiResNum));
				// A 24x24 source region is stretched to 264x24 using nine-patch borders.
				wrapImage.setUVPixel(800, 328, 24, 24);
				wrapImage.setNinePatchBorder(8f, 0f, 8f, 0f);
				wrapImage.setSize(264, 24);
				uiImageTitleBase[i] = wrapImage;
			}

			for (int i=0;i<uiTextTitle.Length;i++)
			{
				UIWrapText wrapText = new UIWrapText(uiCanvas);
				addOptionalUIAndInstantiate(wrapText);

				wrapText.setColor(new UnityEngine.Color32(225, 225, 225, 255));
				wrapText.setOutLine(true);
				wrapText.setOutLineColor(new UnityEngine.Color32(74, 74, 74, 255));
				uiTextTitle[i] = wrapText;
			}

			for (int i=0;i<uiMenuItemList.Length;i++)
			{
				UISelectMenu2 selItem = new UISelectMenu2(uiCanvas);

				// Each list has a fixed size of 288x176 and shows three rows at a time.
				selItem.setFixiedSize(288,176);

				selItem.setVisibleRow(3);

				addOptionalUIAndInstantiate(selItem);

				uiMenuItemList[i] = selItem;
			}

			for (int i=0;i<menuButton.Length;i++)
			{
				UIMenuButton button = new UIMenuButton(uiCanvas);
				button.setButtonType(UIMenuButton.BUTTON_TYPE.IMAGE_AND_TEXT);
				button.setDefaultImage();
				button.setSize(304, 56);
				button.getUIButton().setColliderBig(UIWrapButton.COLLIDER_BIG_LEVEL.VERY_BIG);

				addOptionalUIAndInstantiate(button);

				menuButton[i] = button;
			}

			// The left title is fixed text, while the right one is filled in by setOPCName.
			uiTextTitle[0].setText(message.fieldMessage.GetMessage(914));

			menuButton[0].setText(message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_ENTER));
			menuButton[0].setBackColor(UIGlobal.BUTTON_YES_COLOR);
			menuButton[1].setText(message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_CANCEL));
			menuButton[1].setBackColor(UIGlobal.BUTTON_NO_COLOR);

			setDefaultPosition();
		}

		public void setDefaultPosition()
		{
			int addY;

			if(UIGlobal.uiScreen.getLandScapeFlag() == true)
			{
				addY = -188;
			}
			else
			{
				addY = -597;
			}

			// The centre Y is getBottomY() + addY - height/2; with getHeight() at 352 this gives
			// getBottomY()-364 in landscape and getBottomY()-773 in portrait.
			setPosition(UIGlobal.uiScreen.getCenterX(), UIGlobal.uiScreen.getBottomY() + addY - getHeight()/2);	// Yに決定

			locateObjects();
		}

		private void locateObjects()
		{
			int _x = x;
			int _y = y;

			int addY = 0;
			// Every child offset is added to the top edge; for example, with y=0 and height 352,
			// topY is -176 and the title row sits at -80.
			int topY = _y - (height/2);

			uiBackground.setPosition(_x, _y);

			// タイトル
			uiImageTitleBase[0].setPosition(_x-(width/4), topY+96);
			uiTextTitle[0].setPosition(_x-(width/4), topY+96-uiTextTitle[0].getHeight()/2);
			uiImageTitleBase[1].setPosition(_x+(width/4), topY+96);
			uiTextTitle[1].setPosition(_x+(width/4), topY+96-uiTextTitle[1].getHeight()/2);

			// メニュー項目
			uiMenuItemList[0].setPosition(_x-(width/4), topY+116-32+uiMenuItemList[0].getHeight()/2);
			uiMenuItemList[1].setPosition(_x+(width/4), topY+116-32+uiMenuItemList[1].getHeight()/2);

			// ボタンが止まっていたら座標チェンジ
			addY = topY+272+menuButton[1].getHeight()/2;
			// If either button is suspended, both are placed at the centre, so the one left
			// visible is centred.
			if(menuButton[1].getSuspendFlag()|| menuButton[0].getSuspendFlag())
			{
				menuButton[1].setPosition(_x, addY);
				menuButton[0].setPosition(_x, addY);
			}
			else
			{
				menuButton[1].setPosition(_x-(width/4), addY);
				menuButton[0].setPosition(_x+(width/4), addY);
			}

			// 真ん中の矢印
			int counterNum = 1;
			// With both arrows visible they stack at offsets 136 and 168; otherwise both sit at
			// 152, so a single visible arrow appears between those two heights.
			if (!uiImageArrowRight.getSuspendFlag() && !uiImageArrowLeft.getSuspendFlag()) {
				counterNum = 2;
			}
			if (counterNum == 1) {	// 片方の場合
				uiImageArrowLeft.setPosition(_x, topY+152+uiImageArrowLeft.getHeight()/2);
				uiImageArrowRight.setPosition(_x, topY+152+uiImageArrowRight.getHeight()/2);
			} else {					// 両方の場合
				uiImageArrowLeft.setPosition(_x, topY+136+uiImageArrowLeft.getHeight()/2);
				uiImageArrowRight.setPosition(_x, topY+168+uiImageArrowRight.getHeight()/2);
			}
		}


		public void setReceiveItem(int side, TradePacketParameter _tradeDataPacket, MasterDatas masterDatas)
		{
			UISelectMenu2 uiMenu = uiMenuItemList[side];

			// The list is cleared first, so calling again for the same side replaces its contents
			// rather than adding to them.
			uiMenu.deleteAllCommand();

			// Gold and gem rows appear only for amounts of 1 or more and always come before the
			// items.
			if (_tradeDataPacket.gold >= 1) {
				uiMenu.addCommand(message.fieldMessage.GetMessage(1631));
				uiMenu.getLastAddedButton().setItemStack(_tradeDataPacket.gold, true, message.fieldMessage );
			}

			if (_tradeDataPacket.gem >= 1) {
				uiMenu.addCommand(message.fieldMessage.GetMessage(1634));
				uiMenu.getLastAddedButton().setItemStack(_tradeDataPacket.gem, true, message.fieldMessage);
			}

			if (_tradeDataPacket.itemDatas != null)
			{
				for (int i = 0; i < _tradeDataPacket.itemDatas.Length; i++)
				{
					int itemId = _tradeDataPacket.itemDatas[i].itemId;
					int itemStack = _tradeDataPacket.itemDatas[i].itemStack;

					ItemData itemData = masterDatas.masterItemData.GetById(itemId);

					string strName;

					if (itemData != null)
					{
						if (itemData.IsEquipSlotCore())
						{
							// Equip-slot core items use template 1071, which combines the name
							// with the buildup value.
							strName = TextUtil.Replace(message.fieldMessage.GetMessage(1071), itemData.name, _tradeDataPacket.itemDatas[i].buildup.ToString());
						}else{
							strName = itemData.name;
						}
					}
					else
					{
						// An unknown item id still gets a row with a blank label, and its stack
						// flag is passed as false.
						strName = String.Empty;
					}

					uiMenu.addCommand(strName);

					// 個数
					uiMenu.getLastAddedButton().setItemStack(itemStack, itemData != null && itemData.IsStack(), message.fieldMessage);
				}
			}
		}

		public override void CalledChangedScreenSize()
		{
			// When the screen size changes, this either keeps the current position or returns to
			// the default anchor.
			if (enableSetPosition == true)
			{
				locateObjects();
			}else{
				setDefaultPosition();
			}
		}

		protected override void updateNormal()
		{
			// なにもしない
		}

		public BUTTON_RESULT getResult()
		{
			// Checks run in priority order: a cancel press first, then the back key while cancel
			// is visible and controllable, then a confirm press; each call overwrites the result.
			if (menuButton[1].getPushedFlag() == true)
			{
				result = BUTTON_RESULT.NO;
			}else
			if (menuButton[1].getSuspendFlag() == false && menuButton[1].getEnableControl() == true && KeyConfig.ActionBackDown() == true)
			{
				result = BUTTON_RESULT.NO;
			}else
			if (menuButton[0].getPushedFlag() == true)
			{
				result = BUTTON_RESULT.YES;
			}else{
				result = BUTTON_RESULT.NONE;
			}

			return result;
		}

		public void setTitle(string _title)
		{
			uiBackground.setTitle( _title );
		}

		public UIMenuButton getButton(int index)
		{
			return menuButton[index];
		}

		// キャンセルのみモード
		public void setCancelOnlyMode()
		{
			// Suspending confirm and laying out again moves the cancel button to the centre.
			menuButton[0].setSuspendImmediately();

			locateObjects();
		}
		// 完了＆キャンセルモード
		public void setDoneOrCancelMode()
		{
			menuButton[0].resume();

			locateObjects();
		}

		public void setEnableSetPosition(bool b)
		{
			enableSetPosition = b;
		}
	}
}
