/// <summary>
/// Records one validation or content error: an ErrorType code plus an optional event name, scene
/// index (-1 when none) and extra data. ToString gives a "&gt;event(scene): message" line.
/// GetErrorText fills the code's message with extraData as argument {0} when extraData is not
/// empty.
/// </summary>
public class ModError
{
	public ModError()
	{
	}

	public ModError(string eventName, int sceneIdx, ErrorType code, string extraData)
	{
		this.eventName = eventName;
		this.sceneIdx = sceneIdx;
		this.code = code;
		this.extraData = extraData;
	}

	public ModError(string eventName, int sceneIdx, ErrorType code)
	{
		this.eventName = eventName;
		this.sceneIdx = sceneIdx;
		this.code = code;
	}

	public ModError(string eventName, ErrorType code)
	{
		this.eventName = eventName;
		this.sceneIdx = -1;
		this.code = code;
	}

	public ModError(ErrorType code)
	{
		this.eventName = string.Empty;
		this.sceneIdx = -1;
		this.code = code;
	}

	internal ErrorType code = ErrorType.None;
	internal string eventName = string.Empty;
	internal int sceneIdx = -1;
	internal string extraData = string.Empty;

	public override string ToString()
	{
		return ">" + eventName + "(" + sceneIdx + "): " + ModText.GetError(code);
	}

	public string GetErrorText()
	{
		string s = ModText.GetError(code);
		if (extraData != string.Empty)
		{
			s = string.Format(s, extraData);
		}
		return s;
	}
}
