// Stand-in for Outlook's interop assembly (Microsoft.Office.Interop.Outlook), which no registry
// serves and which needs Outlook itself. Plain in-memory classes with only the members that the
// add-in and its example call; they keep what is set.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
	public enum OlRecurrenceState
	{
		olApptNotRecurring = 0,
		olApptMaster = 1,
		olApptOccurrence = 2,
		olApptException = 3
	}

	public delegate void ItemEvents_10_OpenEventHandler(ref bool Cancel);

	public delegate void ItemEvents_10_WriteEventHandler(ref bool Cancel);

	public sealed class AppointmentItem
	{
		public event ItemEvents_10_OpenEventHandler Open;

		public event ItemEvents_10_WriteEventHandler Write;

		public string GlobalAppointmentID { get; } = Guid.NewGuid().ToString("N");

		public OlRecurrenceState RecurrenceState { get; set; }

		public bool IsRecurring => RecurrenceState != OlRecurrenceState.olApptNotRecurring;

		public string Subject { get; set; }

		public DateTime StartUTC { get; set; }

		public DateTime EndUTC { get; set; }

		public TimeZone StartTimeZone { get; set; } = new TimeZone(TimeZoneInfo.Local);

		public DateTime Start => TimeZoneInfo.ConvertTimeFromUtc(StartUTC, StartTimeZone.Info);

		public DateTime End => TimeZoneInfo.ConvertTimeFromUtc(EndUTC, StartTimeZone.Info);

		public Recipients Recipients { get; } = new Recipients();

		public NameSpace Session { get; set; } = new NameSpace();

		/// <summary>
		/// Saves the item: raises Write. Nothing is stored beyond what the item keeps.
		/// </summary>
		public void Save()
		{
			bool cancel = false;
			Write?.Invoke(ref cancel);
		}

		public void Delete()
		{
			// Nothing holds the item here, so there is nothing to take it from.
		}
	}

	public sealed class TimeZone
	{
		public TimeZone(TimeZoneInfo info)
		{
			Info = info;
		}

		public TimeZoneInfo Info { get; }

		public string Name => Info.DisplayName;

		public string ID => Info.Id;
	}

	public sealed class Recipient
	{
		public string Name { get; set; }

		public int Index { get; set; }
	}

	/// <summary>
	/// The recipient list. Indexes start at 1, as in Outlook.
	/// </summary>
	public sealed class Recipients
	{
		private readonly List<Recipient> items = new List<Recipient>();

		public Recipient Add(string name)
		{
			Recipient recipient = new Recipient { Name = name, Index = items.Count + 1 };
			items.Add(recipient);
			return recipient;
		}

		public void Remove(int index)
		{
			items.RemoveAt(index - 1);
			for (int i = index - 1; i < items.Count; i++)
			{
				items[i].Index = i + 1;
			}
		}
	}

	public sealed class NameSpace
	{
		public Recipient CurrentUser { get; set; } = new Recipient { Name = Environment.UserName };
	}
}
