// Stand-in for the GoKit tween library: the ease curves a tween can follow.
public enum GoEaseType
{
	Linear,
	SineInOut
}
