/// <summary>
/// The add-in's side of the conferencing service: finds and schedules the meeting that an
/// appointment is linked to, and updates it from the appointment.
/// </summary>
internal sealed class MeetingScheduler
{
	private readonly Blizz.IBlizzService service;

	public MeetingScheduler(Blizz.IBlizzService service)
	{
		this.service = service;
	}

	public bool IsConnected()
	{
		return service.IsConnected;
	}

	/// <summary>
	/// A context with no meeting yet gets a newly scheduled one and keeps its id. A known id that
	/// the service no longer holds gives null.
	/// </summary>
	public Blizz.IBlizzScheduledMeeting2 FindMeeting(AppointmentContext context)
	{
		if (context.GetMeetingId() == null)
		{
			context.SetMeetingId(service.ScheduleMeeting());
		}
		return service.FindMeeting(context.GetMeetingId());
	}

	public void RemoveMeeting(AppointmentContext context)
	{
		service.RemoveMeeting(context.GetMeetingId());
	}

	public string GetText(Blizz.BlizzTextResourceID id)
	{
		return service.GetText(id);
	}

	public static void UpdateMeeting(MeetingWrapper wrapper)
	{
		wrapper.CopyFromAppointment();
		wrapper.PushAll();
	}
}
