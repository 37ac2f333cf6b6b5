/// <summary>
/// The pause menu, a MessageWindow that starts closed.
/// </summary>
public class Window : MessageWindow {
	public void Init(){
		openFlag = false;
	}
}
