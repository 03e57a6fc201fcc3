// Stand-in for the phone platform: launches the app on the headless phone and runs its main
// thread until stopped (Ctrl+C).
using System;
using IxnoZa;

namespace Phone
{
    static class Program
    {
        static void Main()
        {
            var phone = new Phone();
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; phone.Stop(); };
            App.DisplayScreenHeight = 640;
            phone.Post(() => phone.Start(new App()));
            phone.Run();
        }
    }
}
