// Does the host's part for the CSV plug-in: reads the CSV file named first, adds a row, prints the
// table as CSV and saves it as an HTML table to the file named second.
using System;
using nordeTra;

static class Program
{
    static void Main(string[] args)
    {
        var table = new CSVパーサ();
        table.読み込む(args[0]);
        table.行を加える("追加した行");
        Console.Write(table.取得());
        table.HTML形式で保存(args[1]);
    }
}
