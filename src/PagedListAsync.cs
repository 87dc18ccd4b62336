/*
 * A PagedList that shows a retrieving-data label after Awake and hides it on the next
 * PopulatePage.
 */
using UnityEngine;

public class PagedListAsync : PagedList
{
    [Header("Async Refs")]
    public GameObject retrivingDataLabel;

    protected override void Awake()
    {
        base.Awake();

        // This runs after base.Awake, whose PopulatePage call has already hidden the label, so it
        // must be re-shown here.
        retrivingDataLabel.SetActive(true);
        noEventsAvailableLabel.SetActive(false);
    }

    protected override void PopulatePage(int page)
    {
        retrivingDataLabel.SetActive(false);

        base.PopulatePage(page);
    }
}
