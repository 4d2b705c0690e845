using UnityEngine;
using UnityEngine.UI;

static class CanvasExtensions
{
    /// <summary>
    /// Fits the image inside its parent and keeps the texture's aspect ratio. Padding scales the
    /// bounds, e.g. 0.9 leaves 10% free. The texture must already be set.
    /// </summary>
    public static Vector2 SizeToParent(this RawImage image, float padding = 1)
    {
        var parent = image.transform.parent.GetComponent<RectTransform>();
        var imageTransform = image.GetComponent<RectTransform>();

        // No RectTransform on the parent: the size is returned unchanged.
        if (!parent) { return imageTransform.sizeDelta; } //if we don't have a parent, just return our current width;
        float w = 0, h = 0;

        var ratio = (float) image.texture.width / (float) image.texture.height;
        var bounds = new Rect(0, 0, parent.rect.width, parent.rect.height);
        // At 90 or 270 degrees the image lies on its side, so the parent's width and height swap
        // roles.
        if (Mathf.RoundToInt(imageTransform.eulerAngles.z) % 180 == 90) {
            //Invert the bounds if the image is rotated
            bounds.size = new Vector2(bounds.height, bounds.width);
        }
        //Size by height first
        h = bounds.height * padding;
        w = h * ratio;

        // Example: parent 800x600, texture 1920x1080 (ratio 1.778). By height, w = 600 × 1.778 =
        // 1067, which is over 800, so w = 800 and h = 450.
        if (w > bounds.width * padding) { //If it doesn't fit, fallback to width;
            w = bounds.width * padding;
            h = w / ratio;
        }
        imageTransform.sizeDelta = new Vector2(w, h);
        return imageTransform.sizeDelta;
    }
}
