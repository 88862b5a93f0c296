// Stand-in for the gun sensor board (a device). Reads from stdin, one a line, either "X Y", a shot
// at that screen pixel (origin bottom-left), or an arcade key (U D L R S M), and writes the frame
// the board would send to the serial end named by its argument: for a shot, the arrival times at
// the corner sensors C1 (0,0), C2 (0,h), C3 (w,h), C4 (w,0), counted from the first to arrive,
// from the geometry in config.json (its second argument, or the shipped one).
using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json.Linq;

public static class Program
{
    public static void Main(string[] args)
    {
        string strConfig = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "config.json");
        JObject config = JObject.Parse(File.ReadAllText(strConfig));
        JArray screen = (JArray)config["screen"];
        bool bType1 = (int)config["type"] == 1;

        // Screen size and sensor spacing in mm, mm per pixel on each axis, and the screen's offset.
        double w = (double)screen[bType1 ? 5 : 0];
        double h = (double)screen[bType1 ? 6 : 1];
        double ppX = bType1 ? (double)config["mn"][0] / 1080 : (double)screen[4];
        double ppY = bType1 ? (double)config["mn"][1] / 1920 : (double)screen[4];
        JToken offset = config[bType1 ? "offset_2" : "offset_1"];
        // Millimetres that the sound travels in one count of the board's clock.
        double mmPerCount = (double)screen[3] * (double)screen[2] * 1000;

        using (StreamWriter writer = new StreamWriter(new FileStream(args[0], FileMode.Open, FileAccess.Write)))
        {
            writer.AutoFlush = true;
            string strLine;
            while ((strLine = Console.ReadLine()) != null)
            {
                string[] words = strLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                double x, y;
                if (words.Length == 2 && double.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                    && double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                {
                    // The screen's offset is from the frame's left and top edges.
                    x = (double)offset[0] + x * ppX;
                    y = h - (double)offset[1] - (1920 - y) * ppY;
                    double[] distances = { Math.Sqrt(x * x + y * y), Math.Sqrt(x * x + (h - y) * (h - y)),
                        Math.Sqrt((w - x) * (w - x) + (h - y) * (h - y)), Math.Sqrt((w - x) * (w - x) + y * y) };
                    double nearest = Math.Min(Math.Min(distances[0], distances[1]), Math.Min(distances[2], distances[3]));
                    string[] counts = new string[4];
                    for (int i = 0; i < 4; i++)
                        counts[i] = Math.Round((distances[i] - nearest) / mmPerCount).ToString(CultureInfo.InvariantCulture);
                    writer.Write(string.Join(",", counts) + "\n");
                }
                else if (words.Length == 1)
                {
                    writer.Write(words[0] + "\n");
                }
            }
        }
    }
}
