using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Web response of a Rest API.
/// </summary>
public class WebResponse
{
    public bool success { get; private set; }

    /// <summary>
    /// The JSON string content of 'data' field with "{" curly bracket at the beginning. OR
    /// The JSON string content of 'data' field with "[" square bracket at the beginning. OR
    /// A normal string other than a JSON format.
    /// </summary>
    public string data { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="WebResponse"/> class.
    /// </summary>
    public WebResponse()
    {

    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WebResponse"/> class.
    /// </summary>
    /// <param name="success">If set to <c>true</c> success.</param>
    /// <param name="data">Data.</param>
    public WebResponse(bool success, string data)
    {
        this.success = success;
        this.data = data;
    }

    /// <summary>
    /// Parse the specified responseString.
    /// </summary>
    /// <param name="outputText">Output text.</param>
    public static WebResponse Parse(string outputText, bool allowInvalidResponse = true)
    {
        // Arrays, scalars and text that is not JSON do not yield a dictionary, so they take the
        // invalid branch.
        Dictionary<string, object> data = Json.Deserialize(outputText) as Dictionary<string, object>;

        if (data == null || !data.ContainsKey("success") || !data.ContainsKey("data"))
        {
            // By default, text without the success/data envelope counts as a success, with the
            // whole text as data.
            if (allowInvalidResponse)
            {
                return new WebResponse(true, outputText);
            }
            else
            {
                return new WebResponse(false, "Invalid data");
            }
        }

        // Convert.ToBoolean accepts bools, numbers and "true"/"false" strings. Other strings throw
        // FormatException.
        bool success = data.ContainsKey("success") && Convert.ToBoolean(data["success"]);
        // 'data' is serialized again, so an object or array comes back as JSON text and a string
        // value comes back quoted.
        string msg = !data.ContainsKey("data") ? null : Json.Serialize(data["data"]);

        return new WebResponse(success, msg);
    }
}
