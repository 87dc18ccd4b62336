/*
 * Describes a mod's identity and publishing metadata. Numeric ids and times are kept alongside
 * string copies held in public fields. The id constructor starts unpublished with empty time
 * strings. The copy constructor reads only the string fields and parses the numbers back from
 * them. Each setter updates both forms together, and Store saves the descriptor under its mod id
 * string.
 */
using System;

public class ModDescriptor
{
	internal ulong modId;
	public string modIdStr;
	public string publishedIdStr;
	public string codename;
	public string author;

	/// <summary>
	/// These start as "0", but the id constructor replaces them with empty strings.
	/// </summary>
	public string creationTimeStr = "0";
	public string lastUpdateTimeStr = "0";

	public string publishTitle = string.Empty;
	public string publishDescription = string.Empty;
	public string publishChangeNotes = string.Empty;
	public string publishVisibility = "Public";

	public ModDescriptor(ulong modId, string codename)
	{
		this.modId = modId;
		this.codename = codename;
		this.modIdStr = modId.ToString();
		this.publishedId = 0;
		this.creationTime = 0;
		this.lastUpdateTime = 0;
		this.publishedIdStr = (publishedId).ToString();
		this.author = string.Empty;
		this.creationTimeStr = string.Empty;
		this.lastUpdateTimeStr = string.Empty;
	}

	public ModDescriptor(ModDescriptor copy)
	{
		this.modIdStr = copy.modIdStr;
		this.publishedIdStr = copy.publishedIdStr;
		this.codename = copy.codename;
		this.author = copy.author;
		this.publishTitle = copy.publishTitle;
		this.publishDescription = copy.publishDescription;
		this.publishChangeNotes = copy.publishChangeNotes;
		this.publishVisibility = copy.publishVisibility;
		this.creationTimeStr = copy.creationTimeStr;
		this.lastUpdateTimeStr = copy.lastUpdateTimeStr;

		// Throws if modIdStr is not a valid unsigned number; Convert turns null into zero.
		this.modId = Convert.ToUInt64(modIdStr);
		if (!string.IsNullOrEmpty(publishedIdStr))
		{
			this.publishedId = Convert.ToUInt64(publishedIdStr);
		}
		else
		{
			this.publishedId = 0;
		}
		// An empty time string leaves the numeric time at zero, which HasBeenPublished reads as
		// unpublished.
		if (!string.IsNullOrEmpty(creationTimeStr))
		{
			this.creationTime = Convert.ToUInt32(creationTimeStr);
		}
		if (!string.IsNullOrEmpty(lastUpdateTimeStr))
		{
			this.lastUpdateTime = Convert.ToUInt32(lastUpdateTimeStr);
		}
	}

	internal ulong publishedId { get; private set; }
	internal uint creationTime { get; private set; }
	internal uint lastUpdateTime { get; private set; }

	internal bool HasBeenPublished()
	{
		// Publishing is judged by creation time, not publishedId, so a nonzero id with zero
		// creation time still counts as unpublished.
		return (this.creationTime != 0);
	}

	internal void SetPublishedId(ulong publishedId)
	{
		this.publishedId = publishedId;
		this.publishedIdStr = publishedId.ToString();
	}

	internal void SetCodename(string codename)
	{
		this.codename = codename;
	}

	internal void Store()
	{
		ModHelpers_IO.StoreModInfo(modIdStr, this);
	}



	internal void SetCreationTime(uint creationTime)
	{
		this.creationTime = creationTime;
		this.creationTimeStr = creationTime.ToString();
	}

	internal void SetLastUpdateTime(uint lastUpdateTime)
	{
		this.lastUpdateTime = lastUpdateTime;
		this.lastUpdateTimeStr = lastUpdateTime.ToString();
	}
}
