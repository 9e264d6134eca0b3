namespace Briletro {
/// <summary>
/// Max is a count of the valid entries and is not itself a selectable type.
/// </summary>
public enum CameraControlDragType{// スライドでの回転開始位置の判定方法
	Drag,      // ドラッグ
	Stick,     // 2本スティック
	Max,
	Free = Drag, // characterinput の呼び名
}
}
