/*
 * Loads dialog assets from Resources: icon and image sprites by name, and dialog scripts as XML
 * deserialized into DialogInfo. Scripts are read from a folder for the current localization
 * language.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class DialogInfo
{
	public DialogSpeech[] content;
}

public static class DialogInfoManager
{
	private const string IconDirectoryInResources = "Dialog/Icons";
	private const string DataDirectoryInResources = "Dialog/Data";
	private const string ImageDirectoryInResources = "Dialog/Images";

	public static Sprite LoadIcon(string name)
	{
		string directoryPath = string.Format("{0}/{1}", IconDirectoryInResources, name);
		return Resources.Load<Sprite>(directoryPath);
	}

	public static Sprite LoadImage(string name)
	{
		string directoryPath = string.Format("{0}/{1}", ImageDirectoryInResources, name);
		return Resources.Load<Sprite>(directoryPath);
	}

	public static DialogInfo LoadDialogInfo(string name)
	{
		// The current language sits between the data folder and the name, giving paths of the form
		// "Dialog/Data/<language>/<name>".
		string directoryPath = string.Format("{0}/{1}/{2}", DataDirectoryInResources, LocalizationManager.currentLanguage, name);		
		return DataSerializer.DeserializeXmlInResources<DialogInfo>(directoryPath);
	}
}
