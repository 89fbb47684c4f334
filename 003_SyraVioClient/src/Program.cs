/*
 * Serves as the entry point: with exactly one argument, that argument is the pipe name and the
 * process serves that pipe until it closes; any other argument count exits at once.
 */
using System;
using System.Windows.Forms;

namespace SyraVioClient
{
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
           
            if (1 == args.Length) //获得命名管道的名称
            {
                LBNamedPileClient client = new LBNamedPileClient();
                client.StartNamedPileClient( args[0] );
            }
            
        }
    }
}
