namespace Briletro {
/// <summary>
/// Speeds increase in declaration order. Max is the count of speeds.
/// </summary>
public enum CameraRotationSpeedType{// カメラの回転速度
	Low,   // 低
	Middle,// 中
	High,  // 高
	Max,
}
}
