using System;
using System.IO;
using FireGeniusPro;
using SounderSequenceManager;
using Xunit;

// The shared base: rules of the data model and AnchiseFunction, the string files and the map file.
public class BaseTests
{
    /// <summary>The string file of the given lines, loaded as the program loads its language.</summary>
    internal static globaldatatype DatiConStringhe(System.Collections.Generic.IEnumerable<string> righe)
    {
        string file = Path.Combine(Path.GetTempPath(), "base_" + Guid.NewGuid().ToString("N") + ".str");
        File.WriteAllLines(file, righe);
        globaldatatype dati = new globaldatatype();
        StringheFunct.LoadStringheInd(file, 0, 9999999, ref dati.StringheGlobali);
        File.Delete(file);
        return dati;
    }

    [Fact]
    public void DeterminaClasseByTypeAndProtocol()
    {
        // Inputs (classes 1, 2, 4, 6) and outputs (3, 5) of a protocol 4 loop.
        Assert.Equal(1, DrasaliaGeneral.DeterminaClasseTipo(3, 4));
        Assert.Equal(2, DrasaliaGeneral.DeterminaClasseTipo(4, 4));
        Assert.Equal(3, DrasaliaGeneral.DeterminaClasseTipo(6, 4));
        Assert.Equal(4, DrasaliaGeneral.DeterminaClasseTipo(10, 4));
        Assert.Equal(5, DrasaliaGeneral.DeterminaClasseTipo(7, 4));
        Assert.Equal(6, DrasaliaGeneral.DeterminaClasseTipo(8, 4));
        Assert.Equal(0, DrasaliaGeneral.DeterminaClasseTipo(12, 4));
        Assert.Equal(0, DrasaliaGeneral.DeterminaClasseTipo(3, 1));

        // The loop map's icon is 1-based.
        DrasaliaGeneral.T_LoopDevPrg dev = new DrasaliaGeneral.T_LoopDevPrg();
        dev.CommonLinePrg.Type = 7;
        Assert.Equal(6, DrasaliaGeneral.DeterminaClasse(dev, 4));
    }

    [Fact]
    public void SecondsCountFromTheChosenOrigin()
    {
        Assert.Equal(new DateTime(2006, 1, 2), AnchiseFunction.SecondsToDateTime(0, 86400));
        Assert.Equal(new DateTime(2000, 1, 1, 0, 1, 0), AnchiseFunction.SecondsToDateTime(1, 60));
        DateTime t = new DateTime(2024, 5, 6, 7, 8, 9);
        Assert.Equal(t, AnchiseFunction.SecondsToDateTime(0, AnchiseFunction.DateTimeToSeconds(0, t)));
    }

    [Fact]
    public void StringFileLookup()
    {
        globaldatatype dati = DatiConStringhe(new[] {
            "Punto;;;244;;;8;;",
            "Loop;Anello;;244;;;17;;",
            "Menu;Aiuto;Men;100;;;5;;",
            "Corto;;;300;;;",
            "senza codice numerico;;;xx;;;1;;",
        });
        Assert.Equal("Menu", StringheFunct.CercaStringa(100, dati.StringheGlobali, 105, false));
        Assert.Equal("Aiuto", StringheFunct.CercaStringa(100, dati.StringheGlobali, 205, false));
        Assert.Equal("Men", StringheFunct.CercaStringa(100, dati.StringheGlobali, 305, false));
        Assert.Equal("Loop", StringheFunct.CercaStringa(244, dati.StringheGlobali, 317, false));
        // A missing group gives its number, or "" when empty is allowed; a line whose code is not
        // a number is skipped.
        Assert.Equal("999", StringheFunct.CercaStringa(999, dati.StringheGlobali, 101, false));
        Assert.Equal("", StringheFunct.CercaStringa(999, dati.StringheGlobali, 101, true));
        // a line that ends before its argomento has none, not the line before's
        Assert.Equal("", StringheFunct.CercaStringa(300, dati.StringheGlobali, 105, true));
        Assert.Equal(4, dati.StringheGlobali.stringhelingua.Count);

        // the list loader goes on past a line whose code is not a number
        string file = Path.Combine(Path.GetTempPath(), "base_" + Guid.NewGuid().ToString("N") + ".str");
        File.WriteAllLines(file, new[] { "senza codice numerico;;;xx;;;1;;", "Menu;Aiuto;Men;100;;;5;;" });
        Assert.Single(StringheFunct.LoadStringhe(file, 0, 9999999));
        File.Delete(file);
    }
    [Fact]
    public void MapFileLoadsEachAreaIntoItsOwnAddress()
    {
        string fw = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FW", "fw1_00.fw");
        string file = Path.Combine(Path.GetTempPath(), "map_" + Guid.NewGuid().ToString("N") + ".fw");
        File.WriteAllText(file, File.ReadAllText(fw).Replace("0xA0CBB800 LoopModulePrg", "0xA0000100 LoopModulePrg").Replace("0xA0F80B5C StrOraData", "0xA0000200 StrOraData"));
        AnchiseComm.RamMap mappa = new AnchiseComm.RamMap();
        Assert.True(AnchiseFunction.CaricaFileMap(file, ref mappa));
        File.Delete(file);
        Assert.Equal(0xA0000100u, mappa.LoopModulePrg);
        Assert.Equal(0xA0D15CCCu, mappa.LedModulePrg);
        // the two areas after MemMirror are read too
        Assert.Equal(0xA0000200u, mappa.StrOraData);
    }
}
