/// <summary>
/// Counted input locks: every AddLock needs its RemoveLock. Each type counts on its own; callers
/// that must also stop for an All lock check All as well.
/// </summary>
public static class InputLock
{
    public enum LockType
    {
        All,
        Player,
        InterObjs,
        Count
    }

    private static int[] m_Locks = new int[(int)LockType.Count];

    public static void AddLock(LockType i_Type)
    {
        m_Locks[(int)i_Type]++;
    }

    public static void RemoveLock(LockType i_Type)
    {
        if (m_Locks[(int)i_Type] > 0)
        {
            m_Locks[(int)i_Type]--;
        }
    }

    public static bool Locked(LockType i_Type)
    {
        return m_Locks[(int)i_Type] > 0;
    }

    /// <summary>
    /// True while a lock of any type is held.
    /// </summary>
    public static bool Locked()
    {
        for (int i = 0; i < m_Locks.Length; ++i)
        {
            if (m_Locks[i] > 0)
                return true;
        }
        return false;
    }

    public static void ReleaseAllLocks()
    {
        for (int i = 0; i < m_Locks.Length; ++i)
        {
            m_Locks[i] = 0;
        }
    }
}
