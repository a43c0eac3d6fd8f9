/// <summary>
/// The parental lock: while on, purchases and outside links ask an adult first.
/// </summary>
public class ParentalLockManager
{
	public delegate void ParentalCheckCallbackDelegate(bool p_passed);

	private static ParentalLockManager s_instance;

	public static ParentalLockManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new ParentalLockManager();
			}
			return s_instance;
		}
	}

	/// <summary>
	/// Whether this build offers the lock in the options menu.
	/// </summary>
	public bool ParentalCheckEnabled
	{
		get { return true; }
	}

	public bool IsParentalLockEnabled()
	{
		return Options.ParentalLock;
	}

	public void OnToggleParentalLockRequested(ParentalCheckCallbackDelegate callback)
	{
		Options.ParentalLock = !Options.ParentalLock;
		Options.save();
		if (callback != null)
		{
			callback(true);
		}
	}
}
