/// <summary>
/// One save game entry of SaveGameManager: how its owner reads, writes and resets its data.
/// </summary>
public class RegisteredGameData
{
    public delegate void Load(System.IO.BinaryReader i_Input);
    public delegate void Save(System.IO.BinaryWriter i_Output);
    public delegate void Reset();

    public Load m_Load;
    public Save m_Save;
    public Reset m_Reset;
}
