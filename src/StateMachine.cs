public class StateMachine
{
	private IStatedObject m_owner;
	private State m_currentState;

	public StateMachine(IStatedObject owner)
	{
		m_owner = owner;
	}

	/// <summary>
	/// Exits the current state, then enters the new one. Null leaves no state current.
	/// </summary>
	public void changeState(State state)
	{
		if (m_currentState != null)
		{
			m_currentState.exit();
		}
		m_currentState = state;
		if (state != null)
		{
			state.enter(m_owner);
		}
	}

	public State getCurrentState()
	{
		return m_currentState;
	}

	public void update()
	{
		if (m_currentState != null)
		{
			m_currentState.execute();
		}
	}
}
