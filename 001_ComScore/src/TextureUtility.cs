/*
 * Builds Texture2D objects from raw bytes, either the payload of a PVR file after its header or a
 * base64-encoded image decoded with LoadImage, and flags 8 by 8 placeholder textures.
 */
using UnityEngine;
using System;
using System.Linq;

public static class TextureUtility
{
    public static Texture2D LoadPVRTexture(byte[] dataBytes, TextureFormat textureFormat = TextureFormat.PVRTC_RGBA4, bool mipmap = false, bool linear = true)
    {
        byte[] rawBytes = dataBytes;

        // parse pvr header
        int dataSize = rawBytes.Length;
        // Height and width are read as 32-bit values at byte offsets 24 and 28, and a metadata
        // size at offset 48; pixel data starts after the 52-byte fixed header plus that metadata.
        int height = BitConverter.ToInt32(rawBytes, 24);
        int width = BitConverter.ToInt32(rawBytes, 28);
        int headerSize = BitConverter.ToInt32(rawBytes, 48);
        int headerOffset = 52;

        // crop PVR header
        byte[] rawData = new byte[dataSize - headerOffset - headerSize];
        Buffer.BlockCopy(rawBytes, headerOffset + headerSize, rawData, 0, dataSize - headerOffset - headerSize);

        Texture2D texture = new Texture2D(width, height, textureFormat, mipmap, linear);
        texture.LoadRawTextureData(rawData);
        texture.Apply();

        return texture;
    }

    public static bool IsInvalidWWWTexture(Texture2D texture)
    {
        if (texture == null)
        {
            return true;
        }

        return texture.width == 8 && texture.height == 8;
    }

    /// <summary>
    /// Create Texture from PNG base64 encoded string
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static Texture2D CreateTextureFromBase64String(string value)
    {
        var decodedBytes = Convert.FromBase64String(value);
        // The 1 by 1 size is only initial; LoadImage replaces it with the image's own dimensions.
        var tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
        tex.LoadImage(decodedBytes);
        return tex;   
    }
}
