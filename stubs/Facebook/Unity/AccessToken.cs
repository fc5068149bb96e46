// Stand-in for the Facebook SDK's access token type, which ILoginResult names. Sign-in is not rebuilt.
namespace Facebook.Unity
{
    public class AccessToken
    {
    }
}
