// Stand-in for the Authorize.Net SDK's environments: nothing is ever sent to them.
namespace AuthorizeNet
{
    public class Environment
    {
        public static readonly Environment PRODUCTION = new Environment();

        private Environment()
        {
        }
    }
}
