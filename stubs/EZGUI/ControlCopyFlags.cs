// Stand-in for the EZ GUI library: the parts of a control that Copy takes over.
using System;

[Flags]
public enum ControlCopyFlags
{
	Settings = 1,
	All = ~0
}
