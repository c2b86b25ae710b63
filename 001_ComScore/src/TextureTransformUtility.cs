/*
 * Pixel-level transforms on Color32 arrays stored row by row, where pixel (x, y) sits at index x +
 * y * width. RotatePixels maps each output pixel back into the source by inverse rotation about
 * the centre. ScaleTexture picks point or bilinear sampling, then resizes the Texture2D in place
 * and uploads the new pixels. Each sampler also has an overload that takes raw arrays.
 */
using UnityEngine;

/// <summary>
/// Transform Texture object
/// </summary>
public static class TextureTransformUtility
{

    /// <summary>
    /// Sampling mode for ScaleTexture: Point copies the nearest lower source pixel, while Bilinear
    /// blends four neighbours.
    /// </summary>
    public enum ScaleType
    {
        Point,
        Bilinear
    }

    /// <summary>
    /// Rotate given pixels
    /// </summary>
    /// <param name="originalPixels">Original Pixels</param>
    /// <param name="originalWidth">Original Width</param>
    /// <param name="originalHeight">Original Height</param>
    /// <param name="degrees">The defree to rotate</param>
    /// <param name="newPixels">Output Pixels</param>
    /// <param name="newWidth">Output Width</param>
    /// <param name="newHeight">Output Height</param>
    public static void RotatePixels(Color32[] originalPixels, int originalWidth, int originalHeight, float degrees, out Color32[] newPixels, out int newWidth, out int newHeight)
    {
        var angle = degrees * Mathf.Deg2Rad;
        // Bounding box of the rotated rectangle; for 100 by 50 at 90 degrees, cos is about 0 and
        // sin is 1, giving 50 by 100. The int cast truncates.
        newWidth = (int)(originalWidth * Mathf.Abs(Mathf.Cos(angle)) + originalHeight * Mathf.Abs(Mathf.Sin(angle)));
        newHeight = (int)(originalWidth * Mathf.Abs(Mathf.Sin(angle)) + originalHeight * Mathf.Abs(Mathf.Cos(angle)));

        newPixels = new Color32[newWidth * newHeight];
        int oldX;
        int oldY;

        // Offsets that centre the original rectangle inside the output; they are negative on an
        // axis where the output is narrower.
        int dx = (int)((newWidth - originalWidth) / 2f);
        int dy = (int)((newHeight - originalHeight) / 2f);

        float dOldX = 0;
        float dOldY = 0;

        float cx = originalWidth / 2f;
        float cy = originalHeight / 2f;

        // Where the source centre lands after a forward rotation about the origin; deltaX and
        // deltaY shift coordinates so the rotation pivots on the centre instead.
        float cxo = cx * Mathf.Cos(angle) + cy * -Mathf.Sin(angle);
        float cyo = cx * Mathf.Sin(angle) + cy * Mathf.Cos(angle);

        float deltaX = cxo - cx;
        float deltaY = cyo - cy;

        for (int x = 0; x < newWidth; x++)
        {
            for (int y = 0; y < newHeight; y++)
            {
                dOldX = x + deltaX - dx;
                dOldY = y + deltaY - dy;

                // Inverse rotation by the same angle maps the output position back to a source
                // position; truncation gives nearest-lower sampling, not interpolation.
                oldX = (int)(dOldX * Mathf.Cos(angle)
                            + dOldY * Mathf.Sin(angle));
                oldY = (int)(dOldX * -Mathf.Sin(angle)
                            + dOldY * Mathf.Cos(angle));

                // Output pixels whose source lies outside the original keep the array default,
                // with all channels zero, which is transparent black.
                if (oldX < 0 || oldX >= originalWidth
                    || oldY < 0 || oldY >= originalHeight)
                {
                    continue;
                }

                var pixel = originalPixels[oldX + oldY * originalWidth];

                newPixels[x + y * newWidth] = pixel;
            }
        }
    }

    /// <summary>
    /// Scale texture by specified format
    /// </summary>
    /// <param name="scaleType">Scale source</param>
    /// <param name="targetTexture">Texture Object</param>
    /// <param name="newWidth">Width</param>
    /// <param name="newHeight">Height</param>
    public static void ScaleTexture(ScaleType scaleType, Texture2D targetTexture, int newWidth, int newHeight)
    {
        // Stays null for an unrecognised scaleType or when a sampler rejects the size, and the
        // texture is then left unchanged.
        Color32[] scaledPixels = null;
        if (scaleType == ScaleType.Point)
        {
            scaledPixels = PointScalePixels(targetTexture, newWidth, newHeight);
        }
        else if (scaleType == ScaleType.Bilinear)
        {
            scaledPixels = BilinearScalePixels(targetTexture, newWidth, newHeight);
        }

        if (scaledPixels != null)
        {
            // Resize reallocates the texture before the newWidth * newHeight pixel array is
            // written; Apply uploads the result.
            targetTexture.Resize(newWidth, newHeight);
            targetTexture.SetPixels32(scaledPixels);
            targetTexture.Apply();
        }
    }

    /// <summary>
    /// Do Scale by pixels
    /// </summary>
    /// <param name="targetTexture"></param>
    /// <param name="newWidth"></param>
    /// <param name="newHeight"></param>
    public static Color32[] PointScalePixels(Texture2D targetTexture, int newWidth, int newHeight)
    {
        return PointScalePixels(targetTexture.GetPixels32(), targetTexture.width, targetTexture.height, newWidth, newHeight);
    }

    public static Color32[] PointScalePixels(Color32[] pixels, int width, int height, int newWidth, int newHeight)
    {
        if (newWidth <= 0 || newHeight <= 0)
        {
            Debug.LogError("Invalid scale size.");
            return null;
        }

        // An unchanged size returns the input array itself rather than a new one.
        if (newWidth == width && newHeight == height)
        {
            return pixels;
        }

        Color32[] original = pixels;
        Color32[] scaled = new Color32[newWidth * newHeight];

        int oldWidth = width;

        // Source pixels per output pixel; shrinking 4 to 2 gives 2, so output x 1 reads source x
        // 2.
        float scaleXRatio = (float)width / newWidth;
        float scaleYRatio = (float)height / newHeight;

        for (int y = 0; y < newHeight; ++y)
        {
            int oldRow = (int)(scaleYRatio * y) * oldWidth;

            int baseRowIndex = y * newWidth;

            for (int x = 0; x < newWidth; ++x)
            {
                scaled[baseRowIndex + x] = original[(int)(oldRow + scaleXRatio * x)];
            }
        }

        return scaled;
    }

    public static Color32[] BilinearScalePixels(Texture2D targetTexture, int newWidth, int newHeight)
    {
        return BilinearScalePixels(targetTexture.GetPixels32(), targetTexture.width, targetTexture.height, newWidth, newHeight);
    }

    public static Color32[] BilinearScalePixels(Color32[] pixels, int width, int height, int newWidth, int newHeight)
    {

        if (newWidth <= 0 || newHeight <= 0)
        {
            Debug.LogError("Invalid scale size.");
            return null;
        }

        if (newWidth == width && newHeight == height)
        {
            return pixels;
        }

        Color32[] original = pixels;
        Color32[] scaled = new Color32[newWidth * newHeight];

        int oldWidth = width;

        // Using width - 1 keeps samples inside the source; scaling 4 to 8 wide gives 3 / 8 =
        // 0.375, so column 7 maps to 2.625, between source columns 2 and 3.
        float scaleXRatio = 1.0f / (newWidth / (width - 1.0f));
        float scaleYRatio = 1.0f / (newHeight / (height - 1.0f));

        for (int row = 0; row < newHeight; ++row)
        {
            // The integer part picks the upper row, and oldRow + 1 is its lower neighbour; the
            // fractional part row * scaleYRatio - oldRow weights the vertical blend.
            int oldRow = (int)Mathf.Floor(row * scaleYRatio);

            int rowIndex0 = oldRow * oldWidth;
            int rowIndex1 = (oldRow + 1) * oldWidth;

            int baseRowIndex = row * newWidth;

            for (int column = 0; column < newWidth; ++column)
            {
                int oldColumn = (int)Mathf.Floor(column * scaleXRatio);
                // Horizontal weight: for column 7 above, oldColumn is 2 and v is 0.625, leaning
                // toward column 3.
                float v = (column * scaleXRatio) - oldColumn;

                // The upper and lower rows are each blended horizontally, and the two results are
                // then blended vertically.
                scaled[baseRowIndex + column] = ColorLerpUnclamped(ColorLerpUnclamped(original[rowIndex0 + oldColumn], original[rowIndex0 + oldColumn + 1], v)
                                                               , ColorLerpUnclamped(original[rowIndex1 + oldColumn], original[rowIndex1 + oldColumn + 1], v)
                                                               , row * scaleYRatio - oldRow);
            }
        }

        return scaled;
    }

    /// <summary>
    /// Per-channel linear blend truncated to byte; red 100 to 200 at 0.5 gives 150.
    /// </summary>
    private static Color32 ColorLerpUnclamped(Color32 c1, Color32 c2, float value)
    {
        return new Color32(
            (byte)(c1.r + (c2.r - c1.r) * value),
            (byte)(c1.g + (c2.g - c1.g) * value),
            (byte)(c1.b + (c2.b - c1.b) * value),
            (byte)(c1.a + (c2.a - c1.a) * value));
    }
}
