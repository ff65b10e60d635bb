using System.Collections.Generic;

/// <summary>
/// Keeps a stack of medium-rectangle holders; only the most recently activated one is visible.
/// </summary>
public static class MrecResolver
{
	private static readonly LinkedList<IMrecHolder> holders = new LinkedList<IMrecHolder>();

	public static void SetActive(IMrecHolder holder, bool active)
	{
		if (active)
		{
			// The previous top is hidden before the new holder is shown.
			if (holders.Last != null && holders.Last.Value != holder)
			{
				holders.Last.Value.SetMrecVisibility(false);
			}

			// Re-activating a holder already in the list shows it again and moves it to the top.
			holders.Remove(holder);
			holder.SetMrecVisibility(true);
			holders.AddLast(holder);
		}
		else
		{
			if (holders.Remove(holder))
			{
				holder.SetMrecVisibility(false);
			}

			// After removal the new top is shown again, if any remain.
			if (holders.Last != null)
			{
				holders.Last.Value.SetMrecVisibility(true);
			}
		}
	}
}
