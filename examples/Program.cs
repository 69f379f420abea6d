// Does Outlook's part with the stand-ins of stubs/: starts the add-in on the service, hands it two
// appointments, raises their Write event and prints what it gets.
using Blizz;
using Microsoft.Office.Interop.Outlook;
using System;

internal static class Program
{
	private static void Main()
	{
		BlizzService service = new BlizzService();
		service.SetText(BlizzTextResourceID.BlizzTextResourceIDMeetingURLPrefix, "https://meet.example/");
		service.SetText(BlizzTextResourceID.BlizzTextResourceIDMeetingDefaultSubject, "Meeting");
		AddIn addIn = new AddIn();
		addIn.Startup(service);
		string[] subjects = { "Planning", "Review" };
		for (int i = 0; i < subjects.Length; i++)
		{
			AppointmentItem appointment = new AppointmentItem { Subject = subjects[i], StartUTC = new DateTime(2027, 1, 4 + i, 9, 0, 0, DateTimeKind.Utc) };
			appointment.EndUTC = appointment.StartUTC.AddHours(1);
			Run("hand over " + appointment.Subject, () => addIn.ItemLoad(appointment));
			Run("write " + appointment.Subject, appointment.Save);
			Console.WriteLine("{0}: {1:u} to {2:u}", appointment.Subject, appointment.StartUTC, appointment.EndUTC);
		}
	}

	private static void Run(string step, Action action)
	{
		try
		{
			action();
			Console.WriteLine("{0}: done", step);
		}
		catch (System.Exception ex)
		{
			Console.WriteLine("{0}: stopped with {1}\n{2}", step, ex.GetType().Name, ex.StackTrace);
		}
	}
}
