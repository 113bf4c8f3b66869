/// <summary>
/// The handler of ButtonEventHandler.onTouchUpInside: the button that was released and no args.
/// </summary>
public delegate void BtnEventHandle(object sender, System.EventArgs args);
