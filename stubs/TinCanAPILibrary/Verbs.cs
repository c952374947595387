// Stand-in for TinCanAPILibrary's Verbs: the verbs of the learning-record statements the app
// logs.
namespace TinCanAPILibrary
{
    public enum Verbs
    {
        Login,
        Logout
    }
}
