/*
 * Holds the shared state of one field tutorial (its type, a public step counter, and the messaging
 * and field UI it drives) and manages a guide effect that marks one button. The caller runs Load,
 * polls IsReady and calls Apply before any guide call, and calls UpdateGuide each frame. The guide
 * either follows a UIBase by copying its position in UpdateGuide, or is parented under a
 * RectTransform. The two modes exclude each other: setting one clears the other.
 */
using UnityEngine;

namespace Briletro {
public class FieldTutorialContext {
	
	public enum TutorialType {
		None,
		ItemSynthesis,    // アイテム合成。
		Present,          // プレゼント。
		Friend,           // フレンド申請。
		Like,             // 「いいね！」をする。
		Harvest,          // 畑の収穫。
		AvaterEquip,      // アバター装備。
		Gacha,            // ガチャ。
	}

	public TutorialType type;
	/// <summary>
	/// Public step counter; scene code and any holder of this context move it on.
	/// </summary>
	public int sequence;
	public ServerMessenger serverMessenger;
	public UIPopupMessageManager uiPopupMessageManager;
	public UIField uiField;
	public Message message = new Message();
	public int tutorialId;
	public int arg1;
	private FieldResource _fieldResource;
	private IResource _guideResource;
	private UIWrapEffect _guideEffect;
	private UIBase _guideAttachUI;
	private RectTransform _guideAttachTransform; // Canvas系専用。

	public FieldTutorialContext( TutorialType type, ServerMessenger serverMessenger, UIPopupMessageManager uiPopupMessageManager, UIField uiField, FieldResource fieldResource )
	{
		this.type = type;
		this.serverMessenger = serverMessenger;
		this.uiPopupMessageManager = uiPopupMessageManager;
		this.uiField = uiField;
		_fieldResource = fieldResource;
	}

	public void Load()
	{
		// ガイドエフェクト
		_guideResource = _fieldResource.LoadGuideEffect();
	}

	public void Destroy()
	{
		if ( _guideEffect != null )
		{
			_guideEffect.setDestroyImmediately();
			_guideEffect = null;
		}
	}

	public bool IsReady()
	{
		return _guideResource.IsReady();
	}

	/// <summary>
	/// The effect starts suspended; AttachGuide shows it.
	/// </summary>
	public void Apply()
	{
		// ガイドエフェクト
		_guideEffect = new UIWrapEffect( UICanvasManager.getInstance().getCanvas( 28 ) );
		_guideEffect.setPrefab( _guideResource.GetResource() );
		UIGlobal.uiManager.instantiateAndAdd( _guideEffect );
		_guideEffect.setSuspendImmediately();
	}

	/// <summary>
	/// Picks the menu id to keep: AddFriendList for Friend, Like for Like, and Close for any other
	/// type. The button whose tag matches gets the guide, every other button and the close button
	/// are disabled, and the target menu's tutorial link is cleared. If several buttons match, the
	/// guide ends on the last one.
	/// </summary>
	public void EnterOPCMenu( UIPopupWindow uiPopupWindow )
	{
		// ボタンの中でアクティブなものとガイドの機能を合わせる。
		TargetOPCMenuMain.MenuId active = TargetOPCMenuMain.MenuId.Close;
		if ( type == TutorialType.Friend )
		{
			active = TargetOPCMenuMain.MenuId.AddFriendList;
		}
		else if ( type == TutorialType.Like )
		{
			active = TargetOPCMenuMain.MenuId.Like;
		}
		for ( int i = 0; i < uiPopupWindow.getCommandMax(); i++ )
		{
			var uiMenuButton = uiPopupWindow.getButton( i );
			if ( uiMenuButton.buttonTag == (int)active )
			{
				AttachGuide( uiMenuButton );
			}
			else
			{
				uiMenuButton.setEnableControl( false );
			}
		}
		uiPopupWindow.setEnableCloseButton( false );
		uiField.uiFieldCharacterManager.uiFieldTargetMenu.setTutorial( null );
		UpdateGuide();
	}

	/// <summary>
	/// 人間に近づくと出るメニューについてのみだがな。
	/// </summary>
	/// <param name="opcMenu">OPCメニュー.</param>
	public void EnterOPCMenu( LegacyUITargetOPCMenu opcMenu )
	{
		// ボタンの中でアクティブなものとガイドの機能を合わせる。
		TargetOPCMenuMain.MenuId active = TargetOPCMenuMain.MenuId.Close;
		if ( type == TutorialType.Friend )
		{
			active = TargetOPCMenuMain.MenuId.AddFriendList;
		}
		else if ( type == TutorialType.Like )
		{
			active = TargetOPCMenuMain.MenuId.Like;
		}
		var trans = opcMenu.GetButtonTransform( (int)active );
		if ( trans == null )
		{
			return;
		}
		AttachGuideByTransform( trans );
		for ( int i = 0; i < 6; i++ )
		{
			if ( (int)active == i )
			{
				continue;
			}
			opcMenu.SetButtonEnableControl( i, false );
		}
		opcMenu.SetCloseButtonEnableControl( false );
		uiField.uiFieldCharacterManager.uiFieldTargetMenu.setTutorial( null );
		UpdateGuide();
	}

	/// <summary>
	/// Does nothing before Apply. Transform mode is cleared first, which also re-parents the effect
	/// to the root if needed, because that call resets _guideAttachUI.
	/// </summary>
	public void AttachGuide( UIBase target )
	{
		if ( _guideEffect != null )
		{
			_guideEffect.resume();
			AttachGuideByTransform( null );
			_guideAttachUI = target;
		}
	}

	/// <summary>
	/// A non-null target parents the effect under it at local 0,0 with scale 100. Null moves it
	/// back to the root at scale 1, but only if it was parented before. Either way UI-follow mode
	/// is cleared.
	/// </summary>
	public void AttachGuideByTransform( RectTransform target )
	{
		bool needDetach = ( _guideAttachTransform != null );
		_guideAttachTransform = target;
		_guideAttachUI = null;
		if ( _guideAttachTransform != null )
		{
			_guideEffect.getEffect().selfTransform.SetParent( _guideAttachTransform, false );
			_guideEffect.setPosition( 0, 0 );
			_guideEffect.setScale( 100.0f, 100.0f, true );
		}
		else if ( needDetach )
		{
			_guideEffect.getEffect().selfTransform.SetParent( null, false );
			_guideEffect.setPosition( 0, 0 );
			_guideEffect.setScale( 1.0f, 1.0f, true );
		}
	}

	public void DetachGuide()
	{
		if ( _guideEffect != null )
		{
			_guideEffect.setSuspend();
			_guideAttachUI = null;
			AttachGuideByTransform( null );
		}
	}

	/// <summary>
	/// In transform mode, visibility follows the target's activeSelf. In UI mode it follows the
	/// target's suspend flag and copies its position. With no target the guide stays suspended.
	/// </summary>
	public void UpdateGuide()
	{
		if ( _guideAttachTransform != null )
		{
			if ( !_guideAttachTransform.gameObject.activeSelf )
			{
				_guideEffect.setSuspend();
			}
			else
			{
				_guideEffect.resume();
			}
		}
		else if ( _guideAttachUI != null )
		{
			if ( _guideAttachUI.getSuspendFlag() )
			{
				_guideEffect.setSuspend();
			}
			else
			{
				_guideEffect.resume();
			}
			_guideEffect.setPosition( _guideAttachUI.getX(), _guideAttachUI.getY() );
		}
		else
		{
			_guideEffect.setSuspend();
		}
	}

	public FieldResource GetFieldResource()
	{
		return _fieldResource;
	}
}

} // namespace Briletro
