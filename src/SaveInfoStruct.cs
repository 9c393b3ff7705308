/*
 * A value that holds a save's date as a DateTime.
 */
using System;

public struct SaveInfoStruct
{
	public DateTime Date;
}
