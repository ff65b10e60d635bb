using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a list of data with views cloned from Template under the template's parent. Views are
/// reused in order: one is bound per item, the rest are unbound and deactivated.
/// </summary>
public abstract class UiViewList<TView, TData> : MonoBehaviour where TView : MonoBehaviour, ISetData<TData>
{
    public TView Template;

    private readonly List<TView> views = new List<TView>();
    private readonly List<TView> actualViews = new List<TView>();

    /// <summary>
    /// The views bound by the last OnUpdate, in data order.
    /// </summary>
    public IEnumerable<TView> ActualViews
    {
        get { return actualViews; }
    }

    protected virtual void Awake()
    {
        Template.gameObject.SetActive(false);
    }

    public void OnUpdate(List<TData> data, Action<TView, TData> onBind)
    {
        actualViews.Clear();
        for (int i = 0; i < data.Count; i++)
        {
            if (i == views.Count)
            {
                var go = Instantiate(Template.gameObject, Template.transform.parent);
                views.Add(go.GetComponent<TView>());
            }
            var view = views[i];
            if (!view.gameObject.activeSelf)
            {
                view.gameObject.SetActive(true);
            }
            view.SetData(data[i]);
            if (onBind != null)
            {
                onBind(view, data[i]);
            }
            actualViews.Add(view);
        }

        for (int i = data.Count; i < views.Count; i++)
        {
            if (views[i].gameObject.activeSelf)
            {
                views[i].SetData(default(TData));
                views[i].gameObject.SetActive(false);
            }
        }
    }
}
