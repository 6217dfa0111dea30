// Stand-in for UnityEngine.UI: Text, Image and ScrollRect hold values only.
namespace UnityEngine.UI
{
    public class CanvasRenderer
    {
        public float alpha = 1f;

        public void SetAlpha(float alpha) => this.alpha = alpha;
    }

    public class Graphic : Behaviour
    {
        public CanvasRenderer canvasRenderer = new CanvasRenderer();

        // Values only: the fade ends at once.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.alpha = alpha;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }

    public class ScrollRect : Behaviour { }
}
