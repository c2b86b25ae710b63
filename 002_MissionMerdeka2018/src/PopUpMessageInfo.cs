using UnityEngine;
using SimpleJSON;

/// <summary>
/// Pop up message info.
/// </summary>
[System.Serializable]
public class PopUpMessageInfo
{
	/// <summary>
	/// The name.
	/// </summary>
	public string name;

	/// <summary>
	/// The type.
	/// e.g. standard, reward, promotion
	/// </summary>
	public string type;

	/// <summary>
	/// The image URL.
	/// </summary>
	public string image_url;

	/// <summary>
	/// The button.
	/// e.g. close, store, update
	/// </summary>
	public string btn;

	/// <summary>
	/// The button text.
	/// </summary>
	public string btn_text;

	/// <summary>
	/// The value.
	/// </summary>
	public string value;

	/// <summary>
	/// Expected values of type; compare against these rather than literals.
	/// </summary>
	public const string MessageType_Standard = "standard";
	public const string MessageType_Reward = "reward";
	public const string MessageType_Promotion = "promotion";

	/// <summary>
	/// Expected values of btn.
	/// </summary>
	public const string ButtonType_Close = "close";
	public const string ButtonType_Store = "store";
	public const string ButtonType_Update = "update";
}
