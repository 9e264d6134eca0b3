/*
 * Click controller for the XYSignCode dialog: eCloseHackDetected quits the application, and other
 * click types are ignored.
 */
using UnityEngine;

public class XYSignCodeMono : ClickableUIController {

	public override void ClickBtn(EClickType clickType)
	{
		switch (clickType)
		{
			case EClickType.eCloseHackDetected:
				Application.Quit();
				break;
		}
	}
}
