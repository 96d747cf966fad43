/*
 * Plain mutable record of one item with position, hit and miss counts, and a timestamp.
 */
using System;

internal sealed class ScanRecord
{
	public int Id;

	public bool IsActive;

	public string Label;

	public double Latitude;

	public double Longitude;

	public int Hits;

	public int Misses;

	public DateTime Timestamp;
}
