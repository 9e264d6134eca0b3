/*
 * Shows one battle character's name, HP gauge and HP number, plus a buff icon and a short-lived
 * battle-log bubble. createObjects builds the child parts, and setPosition lays them out around
 * the widget's center through locateObjects. setCharacter binds a character and fills the gauge
 * and name at once. Each updateNormal frame polls the character's HP percentage and shakes the
 * widget when it drops. It also shows or hides the buff icon, blinks the name red below 10
 * percent, and counts down the log bubble, which Init hides.
 */
using UnityEngine;
namespace Briletro {
public class UIBattleCharacterStatus : UIBase {
	public const int Width	= 120;
	public const int Height	= 20;
	private Character _character;
	private UIWrapText _uiName;
	private UIGauge _uiLifeGauge;
	private UIImageNumber _uiNumberLife;
	private UIOptFuncVibration _optFuncVibration;
	/// <summary>
	/// The last HP percentage seen. Each frame compares against it to spot a drop, and IsHpWarning
	/// reads it.
	/// </summary>
	private int _lastHpRate = 0;
	private UIWrapButton _uiNameButton;
	private const float ShowBattleLogTime = 2.0f;
	private UIWrapText _uiBattleLogText;
	private UIWrapImage	_uiBattleLogBack;
	private UIWrapButton _uiButtonBattleLogBack;
	private UIWrapImage _uiImageBuff;
	/// <summary>
	/// Seconds left before the log bubble hides; zero means no bubble is counting down.
	/// </summary>
	private float	_showBattleLogTime;
	/// <summary>
	/// While set, updateNormal leaves the buff icon alone and a resume shows it again.
	/// </summary>
	private bool	_isSelected;
	public	UIBattleCharacterStatus(UICanvas _uiCanvas):base(_uiCanvas ){	
		width = Width;
		height = Height;	
	}
	protected override	void	afterInstantiateOrResume(bool instantiate){
		base.afterInstantiateOrResume(instantiate);
		// The buff icon resumes independently, so on a resume after suspension a selected widget
		// has to show it again itself.
		if(instantiate == false && _isSelected){
			_uiImageBuff.resume();
		}
	}
	public void	setCharacter(Character _character){
		this._character = _character;
		// Re-runs locateObjects so the child parts follow the current position.
		setPosition(this.x,this.y);
		if( Character.IsNullOrDestroy( this._character ) == false ){
			// Storing the rate here means the next updateNormal compares against it and does not
			// shake just from binding a new character.
			_lastHpRate = this._character.GetHitPointPercentage();
			_uiLifeGauge.setPercentageImmediately(_lastHpRate);
			_uiName.setText(this._character.GetDisplayName());
			ResetHpWarning();
		}
	}
	public int  getCharacterId(){
		// A missing or destroyed character reports id 0.
		if(Character.IsNullOrDestroy(_character) ){
			return 0;
		}
		return _character.NetworkId;
	}
	public Character getCharacter(){
		return _character;
	}
	public	void	SetSelected(bool b){
		_isSelected = b;
		if(_isSelected){
			// Selected and unselected switch the 32x32 source rect at x 480 between row 152 and
			// row 120 (Width).
			_uiImageBuff.setUVPixel(480,152,32,32);
		}else{
			_uiImageBuff.setUVPixel(480,Width,32,32);
		}
	}
	protected override void createObjects () {
		
		_uiName = new UIWrapText(uiCanvas);
		addOptionalUIAndInstantiate(_uiName);
		_uiName.setAnchor(UIAnchor.POSX.CENTER,UIAnchor.POSY.TOP);
		_uiName.setFontSize(Height);
		_uiName.setOutLineColor(new Color32(255,255,255,255));
		_uiName.setOutLine(true);

		_uiLifeGauge = new UIGauge(uiCanvas);
		_uiLifeGauge.setGaugeType(UIGauge.GAUGE_TYPE.OPC_HP);
		_uiLifeGauge.setSize(Width+8,24);
		addOptionalUIAndInstantiate(_uiLifeGauge);

		_uiNumberLife = new UIImageNumber(uiCanvas);
		_uiNumberLife.setDrawLeftSideZero(false,true);
		_uiNumberLife.setDigitMax(9);
		_uiNumberLife.setMaxNumber(999999999);
		_uiNumberLife.setType(UIImageNumber.TYPE.HP);
		addOptionalUIAndInstantiate(_uiNumberLife);

		_optFuncVibration = new UIOptFuncVibration(this);
		_optFuncVibration.setVibrationStrength(12);
		addOptionalfunction(_optFuncVibration);

		_uiNameButton = new UIWrapButton(uiCanvas);
		addOptionalUIAndInstantiate(_uiNameButton);
		_uiNameButton.setSize(Width+32,Height*2+4);

		_uiImageBuff = new UIWrapImage(uiCanvas);
		addOptionalUIAndInstantiate(_uiImageBuff);
		_uiImageBuff.setImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
		_uiImageBuff.setUVPixel(480,Width,32,32);
		_uiImageBuff.setSize(32,32);
		// The icon starts suspended and appears only through updateNormal's buff check or a resume
		// while selected.
		_uiImageBuff.setIndependentResumeFlag(true);
		_uiImageBuff.setSuspendImmediately();
	
		_uiBattleLogBack = new UIWrapImage(uiCanvas,UICanvas.PARTS_TYPE.NINE_PATCH);
		addOptionalUIAndInstantiate(_uiBattleLogBack);
		_uiBattleLogBack.setIndependentResumeFlag(true);
		_uiBattleLogBack.setImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
		// 480 - 8*7 puts the source rect at x 424, 48x48 on row 120, with nine-patch borders of 24
		// and 16.
		_uiBattleLogBack.setUVPixel(480 -8*7,Width,48,48);
		_uiBattleLogBack.setNinePatchBorder(48/2,0,48/3,0);
		_uiBattleLogBack.setSize(300,48);
		_uiBattleLogBack.setSuspendImmediately();

		_uiBattleLogText = new UIWrapText(uiCanvas);
		addOptionalUIAndInstantiate(_uiBattleLogText);
		_uiBattleLogText.setIndependentResumeFlag(true);
		_uiBattleLogText.setAnchor(UIAnchor.POSX.LEFT,UIAnchor.POSY.TOP);
		_uiBattleLogText.setAreaSize(290,40);
		_uiBattleLogText.setFontSize(Height);
		_uiBattleLogText.setColor(new Color32(98,88,81,255));
		_uiBattleLogText.setOutLineColor(new Color32(255,255,255,255));
		_uiBattleLogText.setOutLine(true);

		_uiButtonBattleLogBack	= new UIWrapButton(uiCanvas);
		addOptionalUIAndInstantiate(_uiButtonBattleLogBack);
		_uiButtonBattleLogBack.setIndependentResumeFlag(true);
		_uiButtonBattleLogBack.setSize(320,48);
		_uiButtonBattleLogBack.setSuspendImmediately();
	
	}
	public override void setPosition(int _x,int _y){
		base.setPosition(_x,_y);
		locateObjects();
	}
	private void locateObjects(){
		// x,y is the widget's center, so for x=200, y=100 the top-left is left=140, top=90.
		int left = this.x - this.width/2;
		int top = this.y - this.height/2;
		_uiName.setPosition(this.x,top);
		_uiBattleLogText.setPosition(this.x+96+24,top);
		// Positions are centers, so adding half the 300 width puts the bubble's left edge at x+96.
		// The close button below shares the same center.
		_uiBattleLogBack.setPosition(this.x+96+_uiBattleLogBack.getWidth()/2,this.y+Height/2);
		_uiButtonBattleLogBack.setPosition( _uiBattleLogBack.getX(), _uiBattleLogBack.getY() );
		_uiImageBuff.setPosition(this.x+80,this.y+Height/2);
		_uiLifeGauge.setPosition(this.x,this.y+Height/2+2);
		_uiNumberLife.setPosition(this.x,this.y+Height);
		_uiNameButton.setPosition(left+_uiNameButton.getWidth()/2,top+_uiNameButton.getHeight()/2);
	}
	protected override void updateNormal () {
		if( Character.IsNullOrDestroy( _character ) == false ){
			int hpRate = _character.GetHitPointPercentage();
			// Only a drop shakes the widget; a heal or an unchanged value does not.
			if(hpRate < _lastHpRate){
				StartVibration();
			}
			_lastHpRate = hpRate;
			_uiLifeGauge.setPercentage(hpRate);
			_uiNumberLife.setNumber(_character.hitPoint);
			if( _isSelected == false ){
				if( _character.IsBattle() == true ){
					if( _character.battleContext.battleStatus.buffStatus.effectNum > 0 ){
						// The suspend flag is checked first so resume or setSuspend is called only
						// when the state actually changes.
						if( _uiImageBuff.getSuspendFlag() ){
							_uiImageBuff.resume();
						}
					}else{
						if( _uiImageBuff.getSuspendFlag() == false ){
							_uiImageBuff.setSuspend();
						}
					}
				}
			}
			UpdateHpWarning();
		}
		//戦闘ログボタンを押すと消す
		if( _uiButtonBattleLogBack.getPushedFlag() == true ){
			Init();
		}
		//戦闘ログ消去
		if( _showBattleLogTime > 0.0f ){
			_showBattleLogTime -= Time.deltaTime;
			if( 0.0f >= _showBattleLogTime ){
				Init();
			}
		}
	}//-----------------------updateNormal
	public	void	Init(){
		_uiBattleLogBack.setSuspendImmediately();
		_uiBattleLogText.setSuspendImmediately();
		_uiButtonBattleLogBack.setSuspendImmediately();
		_showBattleLogTime = 0.0f;
	}
	public	bool	GetPushedFlag(){
		return _uiNameButton.getPushedFlag();
	}
	public	void	StartVibration(){
		_optFuncVibration.startVibration(0.3f);
	}
	/// <summary>
	/// Each call replaces the shown text and restarts the full 2-second timer.
	/// </summary>
	public	void	SetBattleLog(string text ){
			_uiBattleLogText.setText(text);
			_uiBattleLogText.resume();
			_uiBattleLogBack.resume();
			_uiButtonBattleLogBack.resume();
			_showBattleLogTime = ShowBattleLogTime;
	}

	//----------------------------HPが低下時の点滅演出
	bool	_hpWarning	= false;
	public	bool	IsHpWarning(){
		// For example, 9 percent warns and 10 percent does not.
		return _lastHpRate < 10;
	}
	private	void	UpdateHpWarning(){
		bool	flag = IsHpWarning();
		// Acts only on a change; leaving the warning state restores the normal name color.
		if( _hpWarning != flag ){
			_hpWarning = flag;
			if(_hpWarning == false){	//解除
				ResetHpWarning();
			}
		}
		if( _hpWarning == true ){
			float passedTime = getPassedTime();
			// Keeping only the fraction gives one blink cycle per second. For example, 2.25 s
			// passed gives c=0.25, and BlinkAnim's t blends from red at 0 to the normal brown at
			// 1.
			float c = passedTime / 1f;
			c %= 1;
			float t = LegacyUIUtil.BlinkAnim(c);
			Color color = Color.Lerp(new Color32(255,44,40,255),new Color32(98,88,81,255),t );
			_uiName.setColor(color);
		}
	}
	private	void	ResetHpWarning(){
		_hpWarning = false;
		_uiName.setColor(new Color32(98,88,81,255));
	}
}//-------------------------------class UIBattleCharacterStatus
}//---------------------namespace Briletro
