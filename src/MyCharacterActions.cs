/*
 * Declares the game's input actions on an InControl action set. The constructor creates each named
 * button action and combines pairs of them into axes. GameManager.Start builds an instance and
 * then attaches the default key, mouse and controller bindings to it.
 */
using InControl;


public class MyCharacterActions : PlayerActionSet
{
	// Gameplay Inputs
	// Basic directional controls
    public PlayerAction XLeft;
	public PlayerAction XRight;
	public PlayerAction YUp;
	public PlayerAction YDown;

	/// <summary>
	/// Each axis takes its negative action first: MoveX is negative for XLeft and positive for
	/// XRight, and MoveY is negative for YDown and positive for YUp.
	/// </summary>
	public PlayerOneAxisAction MoveX;
	public PlayerOneAxisAction MoveY;
	
	/// <summary>
	/// Reuses the same four actions as MoveX and MoveY, so menu navigation responds to exactly the
	/// same inputs as movement.
	/// </summary>
	public PlayerTwoAxisAction MoveMenu;

	// Secondary directional controls intended for camera
    public PlayerAction XLeft2;
	public PlayerAction XRight2;
	public PlayerAction YUp2;
	public PlayerAction YDown2;

	public PlayerOneAxisAction MoveX2;
	public PlayerOneAxisAction MoveY2;

	// Mouse is tracked separately
    public PlayerAction MouseLeft;
	public PlayerAction MouseRight;
	public PlayerAction MouseUp;
	public PlayerAction MouseDown;

	/// <summary>
	/// Built from the Mouse actions, which GameManager binds to the mouse's negative and positive X
	/// and Y movement.
	/// </summary>
	public PlayerOneAxisAction MouseX;
	public PlayerOneAxisAction MouseY;
	
	// Item Buttons
	public PlayerAction ItemButton1;
	public PlayerAction ItemButton2;
	public PlayerAction ItemButton3;
	public PlayerAction ItemButton4;

	// Item Button Mapped
	// Basic directional controls
    public PlayerAction GliderLeft;
	public PlayerAction GliderRight;
	public PlayerAction GliderUp;
	public PlayerAction GliderDown;

	/// <summary>
	/// GliderTilt is positive for GliderUp and negative for GliderDown, in the same
	/// negative-then-positive order as the other axes.
	/// </summary>
	public PlayerOneAxisAction GliderHoriz;
	public PlayerOneAxisAction GliderTilt;

	// Buttons
	public PlayerAction Submit;
	public PlayerAction Cancel;
	public PlayerAction Pause;
	
	public PlayerAction AimCamera;
	public PlayerAction FirstPersonToggle;

	public PlayerAction Jump;

	public PlayerAction SongNext;
	public PlayerAction SongPrev;

	public PlayerAction Emote;
	public PlayerAction ResetTry;

	public PlayerAction StopCam;
	public PlayerAction UIToggle;


    /// <summary>
    /// Every field stays null until this runs, so bindings can only be added after construction.
    /// Each axis is created after the actions it combines.
    /// </summary>
    public MyCharacterActions()
    {
		// Movement
		XLeft = CreatePlayerAction ("Move Left");
		XRight = CreatePlayerAction ("Move Right");
		YUp = CreatePlayerAction ("Move Forwards");
		YDown = CreatePlayerAction ("Move Backwards");
		MoveX = CreateOneAxisPlayerAction (XLeft, XRight);
		MoveY = CreateOneAxisPlayerAction (YDown, YUp);
        MoveMenu = CreateTwoAxisPlayerAction(XLeft, XRight, YDown, YUp);

		XLeft2 = CreatePlayerAction ("Move Left 2");
		XRight2 = CreatePlayerAction ("Move Right 2");
		YUp2 = CreatePlayerAction ("Move Forwards 2");
		YDown2 = CreatePlayerAction ("Move Backwards 2");
		MoveX2 = CreateOneAxisPlayerAction (XLeft2, XRight2);
		MoveY2 = CreateOneAxisPlayerAction (YDown2, YUp2);

		// Mouse
		MouseLeft = CreatePlayerAction ("Mouse Left");
		MouseRight = CreatePlayerAction ("Mouse Right");
		MouseUp = CreatePlayerAction ("Mouse Up");
		MouseDown = CreatePlayerAction ("Mouse Down");
		MouseX = CreateOneAxisPlayerAction (MouseLeft, MouseRight);
		MouseY = CreateOneAxisPlayerAction (MouseDown, MouseUp);

		// Item Buttons
		ItemButton1 = CreatePlayerAction ("Item Button 1");
		ItemButton2 = CreatePlayerAction ("Item Button 2");
		ItemButton3 = CreatePlayerAction ("Item Button 3");
		ItemButton4 = CreatePlayerAction ("Item Button 4");

		// Glider Mapped Movement
		GliderLeft = CreatePlayerAction ("Glider Left");
		GliderRight = CreatePlayerAction ("Glider Right");
		GliderUp = CreatePlayerAction ("Glider Up");
		GliderDown = CreatePlayerAction ("Glider Down");
		GliderHoriz = CreateOneAxisPlayerAction (GliderLeft, GliderRight);
		GliderTilt = CreateOneAxisPlayerAction (GliderDown, GliderUp);

		// Buttons
		Submit = CreatePlayerAction ("Submit");
		Cancel = CreatePlayerAction ("Cancel");
		Pause = CreatePlayerAction ("Pause");

		AimCamera = CreatePlayerAction ("AimCamera");
		FirstPersonToggle = CreatePlayerAction("FirstPersonToggle");

		Jump = CreatePlayerAction("Jump");

		// SongNext and SongPrev stay separate buttons and are not combined into an axis.
		SongNext = CreatePlayerAction("SongNext");
		SongPrev = CreatePlayerAction("SongPrev");

		Emote = CreatePlayerAction("Emote");
		ResetTry = CreatePlayerAction("ResetTry");

		StopCam = CreatePlayerAction("StopCam");
		UIToggle = CreatePlayerAction("UIToggle");

    }

}
