// Stand-in for the Authorize.Net SDK's environments: names only, nothing is ever sent to them.
namespace AuthorizeNet
{
    public class Environment
    {
        public static readonly Environment SANDBOX = new Environment("SANDBOX");
        public static readonly Environment PRODUCTION = new Environment("PRODUCTION");

        private readonly string name;

        private Environment(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
