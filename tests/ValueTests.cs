/*
 * Checks ObjectHolder's copy and clone rules, Ticket's equality, and StringCache's probing, growth
 * and replacement through their public members.
 */
using System;
using Xunit;

public class ObjectHolderTests
{
	[Fact]
	public void ReferenceTypesAreRefused()
	{
		// A string is a reference type, so both the constructor and SetValue refuse it with
		// ArgumentException.
		Assert.Throws<ArgumentException>(() => new ObjectHolder("text"));
		Assert.Throws<ArgumentException>(() => new ObjectHolder(1).SetValue("text"));
	}

	[Fact]
	public void CopyFromWritesAStructIntoTheExistingBox()
	{
		ObjectHolder holder = new ObjectHolder(TimeSpan.FromSeconds(1));
		object box = holder.GetValue();
		ObjectHolder source = new ObjectHolder(TimeSpan.FromSeconds(2));
		source.SetTag("tag");
		holder.CopyFrom(source);
		// The holder keeps the same box object, whose contents change to two seconds, and the
		// source's tag comes along.
		Assert.Same(box, holder.GetValue());
		Assert.Equal(TimeSpan.FromSeconds(2), box);
		Assert.Equal("tag", holder.GetTag());
	}

	[Fact]
	public void CopyFromReplacesAPrimitive()
	{
		ObjectHolder holder = new ObjectHolder(1);
		holder.CopyFrom(new ObjectHolder(2));
		Assert.Equal(2, holder.GetValue());
	}

	[Fact]
	public void CopyFromTakesTheObjectOfAnObjectValue()
	{
		ObjectHolder holder = new ObjectHolder(null);
		holder.CopyFrom(new ObjectValue(3));
		Assert.Equal(3, holder.GetValue());
		// An ObjectValue holding a string is refused like any other reference.
		Assert.Throws<ArgumentException>(() => holder.CopyFrom(new ObjectValue("text")));
	}

	[Fact]
	public void CloneKeepsTheValueAndTheTag()
	{
		ObjectHolder holder = new ObjectHolder(4);
		holder.SetTag("tag");
		ObjectHolder clone = (ObjectHolder)holder.Clone();
		Assert.Equal(4, clone.GetValue());
		Assert.Equal("tag", clone.GetTag());
	}
}

public class TicketTests
{
	[Fact]
	public void EqualityGoesByNumberAndIgnoresTheOwner()
	{
		Ticket ticket = new Ticket(1, new FilterType());
		Assert.True(ticket == new Ticket(1, new FilterType()));
		Assert.True(ticket.Equals(new Ticket(1, null)));
		Assert.Equal(ticket.GetHashCode(), new Ticket(1, null).GetHashCode());
		Assert.True(ticket != new Ticket(2, ticket.GetOwner()));
	}

	[Fact]
	public void EqualityWithNullOnEitherSide()
	{
		Ticket ticket = new Ticket(1, null);
		Ticket none = null;
		Assert.False(ticket == none);
		Assert.False(none == ticket);
		Assert.True(none == null);
		Assert.False(ticket.Equals(null));
	}
}

public class StringCacheTests
{
	[Fact]
	public void AValueIsFoundAfterAdd()
	{
		ResourceStrings.StringCache cache = new ResourceStrings.StringCache();
		cache.Add(5, "five");
		cache.Add(21, "twenty-one");
		// In the 16-slot table, 5 and 21 both map to slot 5 (21 & 15 = 5), so 21 probes on to slot
		// 6.
		Assert.Equal("five", cache.Find(5));
		Assert.Equal("twenty-one", cache.Find(21));
		// 37 also starts at slot 5, passes slots 5 and 6, and stops at empty slot 7.
		Assert.Null(cache.Find(37));
	}

	[Fact]
	public void TheTableGrowsPastHalfFullAndKeepsEveryValue()
	{
		ResourceStrings.StringCache cache = new ResourceStrings.StringCache();
		for (int i = 0; i < 40; i++)
		{
			// Every key maps to slot 1 of the first table, and the table doubles after the 9th,
			// 17th and 33rd adds, ending at 128 slots.
			cache.Add(i * 16 + 1, i.ToString());
		}
		Assert.Equal(40, cache.Count());
		for (int i = 0; i < 40; i++)
		{
			Assert.Equal(i.ToString(), cache.Find(i * 16 + 1));
		}
	}

	[Fact]
	public void AddingATokenAgainReplacesItsValue()
	{
		ResourceStrings.StringCache cache = new ResourceStrings.StringCache();
		cache.Add(3, "old");
		cache.Add(3, "new");
		Assert.Equal("new", cache.Find(3));
		// The second Add matches the key and overwrites in place, so the count stays 1.
		Assert.Equal(1, cache.Count());
	}
}
