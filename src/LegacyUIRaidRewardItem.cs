/*
 * Draws one 512 by 72 row of the raid reward list in one of two looks. A reward row has an icon,
 * rarity, backing image and a name-with-count text. A section header has a divider line and the
 * reward category text. CreateObjects builds the child objects for the first row, and Duplicate
 * rebinds a cloned copy of that row by reading its children in the same order. SetData picks the
 * look, fills the texts and icon from a UIRaidRewardItemData, and hides whatever the other look
 * uses.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
public class LegacyUIRaidRewardItem : LegacyUITableViewItemBase
{
				public const int Width = 512;
				public const int Height = 72;
				/// <summary>
				/// The entry last bound by SetData.
				/// </summary>
				public UIRaidRewardItemData data;
				private LegacyUIRawImage _baseImage;
				private LegacyUIRawImage _lineImage;
				private LegacyUIRawImage _iconImage;
				private CustomText _nameText;
				private CustomText _headerText;
				/// <summary>
				/// Created along with the row so that both CreateObjects and Duplicate can fill its
				/// parts.
				/// </summary>
				private LegacyUIRarity _rarity = new LegacyUIRarity ();

				public LegacyUIRaidRewardItem ()
				{
				}

				public LegacyUIRaidRewardItem (RectTransform parent) : base (parent)
				{
								this.rectTransform.SetAnchor (RectTransformAnchor.Center);
						
				}

				/// <summary>
				/// Creates the children in a fixed order: base, line, rarity parts, icon, name,
				/// header. Duplicate reads them back by index in that order, so adding or
				/// reordering a child here must be mirrored there.
				/// </summary>
				public void CreateObjects (LegacyUICreator uiCreator)
				{
								UnityEngine.Object resource = UIResource.getResource (UIPreset.GetCommonTexture ());
								Color color = UIPreset.GetNormalTextColor ();
								this._baseImage = new LegacyUIRawImage (LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
								this._baseImage.SetParent (this.rectTransform);
								this._baseImage.SetAnchor (RectTransformAnchor.Center);
								this._baseImage.SetImage (resource);
								this._baseImage.SetUVPixel (512, 88, 56, 56);
								// Only the 24-unit left and right borders stay fixed, so the
								// 56-pixel source stretches to 488 wide.
								this._baseImage.SetNinePatchBorder (24f, 0f, 24f, 0f);
								this._baseImage.SetSize (488f, Height);

								this._lineImage = new LegacyUIRawImage (LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
								this._lineImage.SetParent (this.rectTransform);
								this._lineImage.SetAnchor (RectTransformAnchor.Center);
								this._lineImage.SetImage (resource);
								this._lineImage.SetUVPixel (536, 496, 24, 8);
								this._lineImage.SetNinePatchBorder (8f, 0f, 8f, 0f);
								this._lineImage.SetSize (488f, 8f);
								// The divider sits 12 units below the row centre and is shown only
								// on header rows.
								this._lineImage.SetPosition (0f, -12f);

								this._rarity.CreateObjects (this.rectTransform, uiCreator);
								this._rarity.SetAnchor (RectTransformAnchor.Top);
								this._rarity.SetPosition (-149f, -16f);

								this._iconImage = new LegacyUIRawImage (LegacyUIRawImage.ImageType.ClipRect, uiCreator);
								this._iconImage.SetParent (this.rectTransform);
								this._iconImage.SetAnchor (RectTransformAnchor.Center);
								this._iconImage.SetSize (48f, 48f);
								this._iconImage.SetPosition (-196f, 0f);

								this._nameText = uiCreator.CreateClipRectText ();
								this._nameText.rectTransform.SetAnchor (RectTransformAnchor.Center);
								this._nameText.alignment = TextAnchor.MiddleLeft;
								this._nameText.transform.SetParent (this.rectTransform, false);
								this._nameText.color = color;
								this._nameText.SetFontSize (22);
								Vector2 vector = new Vector2 (264f, 22f);
								this._nameText.rectTransform.sizeDelta = vector;
								// Adds half the size to the -160 and -11 offsets: x = -160 +
								// 264*0.5 = -28, y = -11 + 22*0.5 = 0, placing the name to the
								// right of the icon at x -196.
								this._nameText.rectTransform.anchoredPosition = new Vector2 (-160f + vector.x * 0.5f, -11f + vector.y * 0.5f);

								this._headerText = uiCreator.CreateClipRectText ();
								this._headerText.rectTransform.SetAnchor (RectTransformAnchor.Center);
								this._headerText.alignment = TextAnchor.MiddleLeft;
								this._headerText.transform.SetParent (this.rectTransform, false);
								this._headerText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
								this._headerText.SetFontSize (22);
								Vector2 vector2 = new Vector2 (0, 22f);
								this._headerText.rectTransform.sizeDelta = vector2;
								// With zero width the x stays at -244. The y adds half of the name
								// text's 22-unit height, giving -3 + 11 = 8.
								this._headerText.rectTransform.anchoredPosition = new Vector2 (-244+ vector2.x * 0.5f,-3f + vector.y * 0.5f);
				
								// Sizes the row to Width by Height, which matches the 72-unit row
								// height the reward list passes to its scroll area.
								this.SetSize (Width, Height);
				}

				/// <summary>
				/// Binds this row to a GameObject cloned from a row built by CreateObjects. num
				/// walks the children in creation order. _rarity.Duplicate takes num by ref so it
				/// can advance it past the rarity's own children, and the icon, name and header
				/// indexes follow on from there.
				/// </summary>
				public void Duplicate (RectTransform parent, GameObject res)
				{
								this._parent = parent;
								this.gameObject = res;
								this.rectTransform = res.GetComponent<RectTransform> ();
								this.rectTransform.SetParent (parent, false);
								int num = 0;
								Transform transform = res.transform;
								this._baseImage = new LegacyUIRawImage (transform.GetChild (num++).GetComponent<RawImage> ());
								this._lineImage = new LegacyUIRawImage (transform.GetChild (num++).GetComponent<RawImage> ());
								this._rarity.Duplicate (transform, ref num);
								this._iconImage = new LegacyUIRawImage (LegacyUIRawImage.ImageType.ClipRect, transform.GetChild (num++).GetComponent<RawImage> ());
								this._nameText = transform.GetChild (num++).GetComponent<CustomText> ();
								this._headerText = transform.GetChild (num++).GetComponent<CustomText> ();
				}

				/// <summary>
				/// Chooses the look from rewardItemType. Reward types set the icon, rarity and the
				/// name text, which message 107 formats from a label and the stack. Any other type,
				/// including the None used for headers, clears the name, hides the icon and shows
				/// the category text. flag marks the header look and decides which images show
				/// after the switch.
				/// </summary>
				public void SetData (UIRaidRewardItemData data, FieldMessageResource message)
				{

								this.data = data;
								bool active;
								bool flag;
								int rareRank;
								ItemAwakenType awakenType;
								string text;
								switch (data.rewardItemType) {
					case UIRaidRewardItemData.RewardItemType.Item:
						{
							// Items with a material category take their icon from the common
							// texture; others use the localized texture and itemIconType. active
							// comes from whichever icon setter ran, so a false result hides the
							// icon.
							if (data.itemData.materialCategory != MaterialCategory.None) {
								UnityEngine.Object resource = UIResource.getResource (UIPreset.GetCommonTexture ());
								this._iconImage.SetImage (resource);
								active = LegacyUIUtil.SetItemIconByMaterialCategory (data.itemData.materialCategory, this._iconImage);
							} else {
								UnityEngine.Object resource2 = UIResource.getResource (UIPreset.GetLocalizeTexture ());
								this._iconImage.SetImage (resource2);
								active = LegacyUIUtil.SetItemIcon (data.itemIconType, this._iconImage);
							}
							rareRank = data.itemData.rareRank;
							awakenType = data.itemData.awakenType;
							// A positive buildup is first folded into the name with message 1071,
							// and message 107 then adds the stack around that text.
							if (data.buildup > 0) {
								text = TextUtil.Replace (message.fieldMessage.GetMessage (1071), data.itemData.name,data.buildup.ToString());
							} else {
								text = data.itemData.name;
							}
							text = TextUtil.Replace (message.boxGachaMenuMessage.GetMessage (107), text, data.stack.ToString ());
							flag = false;
							break;
						}
					case UIRaidRewardItemData.RewardItemType.Gold:
						{
							UnityEngine.Object resource3 = UIResource.getResource (UIPreset.GetCommonTexture ());
							this._iconImage.SetImage (resource3);
							// Gold, gem and kari-gold use fixed 56-pixel regions of the common
							// texture with no rarity or awakening. Only the label message and the
							// region differ between them.
							this._iconImage.SetUVPixel (968, 592, 56, 56);
							rareRank = 0;
							awakenType = ItemAwakenType.None;
							active = true;
							string text2 = message.fieldMessage.GetMessage (1537);
							text = TextUtil.Replace (message.boxGachaMenuMessage.GetMessage (107), text2, data.stack.ToString ());
							flag = false;
							break;
						}
					case UIRaidRewardItemData.RewardItemType.Gem:
						{
							UnityEngine.Object resource4 = UIResource.getResource (UIPreset.GetCommonTexture ());
							this._iconImage.SetImage (resource4);
							this._iconImage.SetUVPixel (800, 816, 56, 56);
							rareRank = 0;
							awakenType = ItemAwakenType.None;
							active = true;
							string text2 = message.fieldMessage.GetMessage (1128);
							text = TextUtil.Replace (message.boxGachaMenuMessage.GetMessage (107), text2, data.stack.ToString ());
							flag = false;
							break;
						}
					case UIRaidRewardItemData.RewardItemType.KariGold:
						{
							UnityEngine.Object resource5 = UIResource.getResource (UIPreset.GetCommonTexture ());
							this._iconImage.SetImage (resource5);
							this._iconImage.SetUVPixel (856, 816, 56, 56);
							rareRank = 0;
							awakenType = ItemAwakenType.None;
							active = true;
							string text2 = message.fieldMessage.GetMessage (1131);
							text = TextUtil.Replace (message.boxGachaMenuMessage.GetMessage (107), text2, data.stack.ToString ());
							flag = false;
							break;
						}
					default:
						{
							rareRank = 0;
							awakenType = ItemAwakenType.None;
							active = false;
							text = string.Empty;
							flag = true;
							string text3;
							// The header text comes from the reward category, and an unlisted
							// category leaves it empty. This text is written only in this branch,
							// and it is hidden on reward rows, so earlier text never shows there.
							switch (data.rewardType) {
								case RaidRewardParameter.RaidRewardType.Join:
									text3= message.raidRewardMenuMessage.GetMessage (151);
									break;
								case RaidRewardParameter.RaidRewardType.Random:
									text3= message.raidRewardMenuMessage.GetMessage (152);
									break;
								case RaidRewardParameter.RaidRewardType.TotalDamageTop:
									text3= message.raidRewardMenuMessage.GetMessage (153);
									break;
								case RaidRewardParameter.RaidRewardType.OverTotalDamage:
									text3= message.raidRewardMenuMessage.GetMessage (154);
									break;
								case RaidRewardParameter.RaidRewardType.LastAttack:
									text3= message.raidRewardMenuMessage.GetMessage (155);
									break;
								default:
									text3=String.Empty;
									break;
							}
							this._headerText.text = text3;
							break;
						}
								}
								// These run after every case, so a recycled row always drops the
								// look and values of its previous entry.
								this._rarity.SetAwaken (awakenType);
								this._rarity.SetRareRank (rareRank);
								this._iconImage.SetActive (active);
								this._nameText.text = text;
								this._baseImage.SetActive (!flag);
								this._lineImage.SetActive (flag);
								this._headerText.SetActive (flag);
				}
}
}
