// Stand-in for the Android phone and its screen: starts the app as the phone does, shows each page as text and
// reads one line at a time from standard input (tap N, type N TEXT, pick N I, toggle N, item N I, tab I, scan TEXT,
// back, menu, answer I, quit).
using CYBERIO.Invoice.Device;

var host = new DeviceHost(output: Console.WriteLine);
Console.Write(host.Start());
string line;
while (!host.Quit && (line = Console.ReadLine()) != null)
{
	var screen = host.Send(line);
	if (!host.Quit) Console.Write(screen);
}
