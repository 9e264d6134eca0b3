namespace Briletro {
/// <summary>
/// Max gives the number of hand modes and is not a real mode.
/// </summary>
public enum CameraControlHandType{// 片手or両手
	Split,   // 両手
	OneHand,  // 片手
	Max,
	One = OneHand, // characterinput の呼び名
}
}
