/*
 * Keeps the object's world width-to-height ratio at a set value by changing one local scale axis
 * whenever the ratio differs, checked on enable and every frame. The chosen metric decides which
 * axis is kept and which is adjusted, through a lazily built handler table.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAspectController : MonoBehaviour 
{
    public enum Metric
    {
        Width,
        Height
    }

    private delegate void AspectRatioAdaptationHandler(float currentAspectRatio);

    [SerializeField]
    private float enforcedAspectRatio;
    [SerializeField]
    private Metric adaptationBasedOn;

    private Dictionary<Metric, AspectRatioAdaptationHandler> handlersForMetric;

    private Dictionary<Metric, AspectRatioAdaptationHandler> HandlersForMetric
    {
        get
        {
            if(handlersForMetric == null)
            {
                handlersForMetric = new Dictionary<Metric, AspectRatioAdaptationHandler>();

                handlersForMetric[Metric.Width] = AdaptAspectRatioBasedOnWidth;
                handlersForMetric[Metric.Height] = AdaptAspectRatioBasedOnHeight;
            }

            return handlersForMetric;
        }
    }

    public void OnEnable()
    {
        AdaptAspectRatioIfNeeded();
    }

    private void AdaptAspectRatioIfNeeded()
    {
        Vector3 currentScale = transform.lossyScale;
        // E.g. a world scale of (4, 2, 1) gives 2; with a target of 1.5, the chosen handler runs.
        float currentAspectRatio = currentScale.x / currentScale.y;

        AspectRatioAdaptationHandler handler;
        if(!Mathf.Approximately(currentAspectRatio, enforcedAspectRatio) && HandlersForMetric.TryGetValue(adaptationBasedOn, out handler))
        {
            handler(currentAspectRatio);
        }
    }
    public void Update()
    {
        AdaptAspectRatioIfNeeded();
    }

    private void AdaptAspectRatioBasedOnWidth(float currentAspectRatio)
    {
        // Width mode keeps world x and sets local y so that world y equals world x divided by the
        // target ratio; e.g. world x 3, ratio 1.5 and parent world y 1 give local y 2.
        transform.localScale = new Vector3(transform.localScale.x, transform.lossyScale.x / (this.enforcedAspectRatio * transform.parent.lossyScale.y), transform.localScale.z);
    }

    private void AdaptAspectRatioBasedOnHeight(float currentAspectRatio)
    {
        transform.localScale = new Vector3(this.enforcedAspectRatio * transform.lossyScale.y / transform.parent.lossyScale.x, transform.localScale.y, transform.localScale.z);
    }
}
