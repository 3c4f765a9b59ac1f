/*
 * Entry point: parses the arguments, then runs the chosen job.
 */
namespace Peldetix.Toolbox.Admin
{
    internal class Program
    {
        static void Main(string[] args)
        {            
            Exec.DoJob(ArgumentHandler.Create(args));
        }
    }
}
