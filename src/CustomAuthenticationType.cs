/// <summary>Options for optional "Custom Authentication" services used with Photon. Used by OpAuthenticate after connect.</summary>
public enum CustomAuthenticationType : byte
{
    Custom = 0, 
    Steam = 1, 
    Facebook = 2, 
    
    /// <summary>No service: PlayerName and UserId are used without verifcation. Set AuthValues before you connect. Read Photon's Authentication docs for more.</summary>
    None = byte.MaxValue 
}
