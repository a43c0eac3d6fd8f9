/// <summary>
/// A scene of the game: its engines and a state machine whose current state runs each frame.
/// </summary>
public class Scene : IStatedObject
{
	public StateMachine m_stateMachine;

	public Scene()
	{
		m_stateMachine = new StateMachine(this);
	}

	public virtual void enter()
	{
	}

	public virtual void update()
	{
		m_stateMachine.update();
	}

	public virtual void exit()
	{
		m_stateMachine.changeState(null);
	}
}
