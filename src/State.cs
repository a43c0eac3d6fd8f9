/// <summary>
/// One state of a StateMachine. A plain State does nothing: the screens that this code only
/// changes to are plain states.
/// </summary>
public class State
{
	public virtual void enter(IStatedObject _parent)
	{
	}

	public virtual void execute()
	{
	}

	public virtual void exit()
	{
	}
}
