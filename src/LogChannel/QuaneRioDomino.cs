#if !RELEASE

namespace LogChannel
{
	public class QuaneRioDomino : LogChannelBase
	{

	}
}

#endif
