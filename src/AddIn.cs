using Microsoft.Office.Interop.Outlook;

/// <summary>
/// The add-in's entry point. Outlook starts it, then hands it each item that it loads.
/// </summary>
public sealed class AddIn
{
	private MeetingScheduler scheduler;

	public void Startup(Blizz.IBlizzService service)
	{
		scheduler = new MeetingScheduler(service);
	}

	public void ItemLoad(object item)
	{
		MeetingWrapper.Register(item as AppointmentItem, scheduler);
	}
}
