using System;
using System.IO;
using System.Security.Cryptography;
using FireGeniusPro;
using SounderSequenceManager;
using Xunit;

// The shared base: the data model, the joined AnchiseFunction helpers and the string files.
public class BaseTests
{
    static globaldatatype DatiConStringhe()
    {
        // Group 244: 108 "Punto", 117 "Loop" (the captions inizailizzaNodo gives loops and devices).
        string file = Path.Combine(Path.GetTempPath(), "base_" + Guid.NewGuid().ToString("N") + ".str");
        File.WriteAllLines(file, new[] {
            "Punto;;;244;;;8;;",
            "Loop;Anello;;244;;;17;;",
            "Menu;Aiuto;Men;100;;;5;;",
            "senza codice numerico;;;xx;;;1;;",
        });
        globaldatatype dati = new globaldatatype();
        StringheFunct.LoadStringheInd(file, 0, 9999999, ref dati.StringheGlobali);
        File.Delete(file);
        return dati;
    }

    [Fact]
    public void RamGlobaleGivesTheMainWindowItsNodeAndLinks()
    {
        DrasaliaGeneral.Tag_RAM_Globale ram = new DrasaliaGeneral.Tag_RAM_Globale(DatiConStringhe());

        // FormMain works on LanCluster[0].Nodo[1] and CanaleNodo[1] right after construction.
        DrasaliaGeneral.T_Nodo nodo = ram.LanCluster[0].Nodo[1];
        Assert.Equal(8, nodo.LoopModulePrg.Length);
        DrasaliaGeneral.T_LoopDevPrg dev = nodo.LoopModulePrg[7].LoopPrg[1].Device[240];
        Assert.Equal("Punto 240", dev.CommonLinePrg.Label);
        Assert.Equal("Loop 2", nodo.LoopModulePrg[7].LoopPrg[1].Label);
        Assert.Equal(65535, dev.CommonLinePrg.InputGroups);
        Assert.Equal(65535, dev.CommonLinePrg.OutputGroup);
        Assert.Equal(128, nodo.LoopModulePrg[0].PassingCmd[1].Bytes.ByMemory.Data.Length);
        Assert.Equal(241, nodo.LoopModulePrg[0].Various[1].TpPoint.Length);
        Assert.Equal(0xFF, nodo.Logger.Elements[19999].EventId);
        Assert.Equal(65535, nodo.GrupList[999].NextGroup);
        Assert.NotNull(nodo.MyGrupList[999].GroupIN);

        // Every link setting of every cluster exists, each with its own serial settings.
        DrasaliaSerialTcpSetting c = ram.LanCluster[19].CanaleNodo[47];
        Assert.NotNull(c.SerialeLocale);
        Assert.NotSame(ram.LanCluster[0].CanaleNodo[1].SerialeLocale, c.SerialeLocale);
        Assert.Equal(5, ram.LanCluster[19].NetworkPrg[47].ClusterPrg[19].Panels.Length);
        Assert.Equal(1000, ram.User.Length);

        // Nodes are records: a copy keeps its flag when the source's is cleared (AnchiseComm.2).
        ram.LanCluster[0].Nodo[1].IsPresente = true;
        ram.LanCluster[1].Nodo[2] = ram.LanCluster[0].Nodo[1];
        ram.LanCluster[0].Nodo[1].IsPresente = false;
        Assert.True(ram.LanCluster[1].Nodo[2].IsPresente);
    }

    [Fact]
    public void InizializzaDeviceLoopKeepsTheCallersLabelOnly()
    {
        DrasaliaGeneral.T_LoopDevPrg dev = new DrasaliaGeneral.T_LoopDevPrg();
        dev.CommonLinePrg.Label = "Punto 7";
        dev.CommonLinePrg.Type = 5;
        dev.CommonLinePrg.Flags.Enrolled = 0x10;
        dev.SerialNumber = 1234;
        DrasaliaGeneral.inizializzaDeviceLoop(ref dev, 4);
        Assert.Equal("Punto 7", dev.CommonLinePrg.Label);
        Assert.Equal(0, dev.CommonLinePrg.Type);
        Assert.Equal(0, dev.CommonLinePrg.Flags.Enrolled);
        Assert.Equal(0u, dev.SerialNumber);
        Assert.Equal("", dev.Allarme);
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
    public void ConvertAny2AnyBetweenBases()
    {
        Assert.Equal("255", AnchiseFunction.ConvertAny2Any("ff", 16, 10));
        Assert.Equal("11010", AnchiseFunction.ConvertAny2Any("1A", 16, 2));
        Assert.Equal("4D2", AnchiseFunction.ConvertAny2Any("1234", 10, 16));
        Assert.Equal("0", AnchiseFunction.ConvertAny2Any("0", 16, 10));
        Assert.Equal("-", AnchiseFunction.ConvertAny2Any("G", 16, 10));
        Assert.Equal("-", AnchiseFunction.ConvertAny2Any("1", 37, 10));
    }

    [Fact]
    public void AddressBytesAreMostSignificantFirst()
    {
        byte[] b = null;
        AnchiseFunction.AddressUiToByte(ref b, 0x01020304);
        Assert.Equal(new byte[] { 1, 2, 3, 4 }, b);
    }

    [Fact]
    public void BitHelpers()
    {
        Assert.True(AnchiseFunction.IsBitSet(0x10, 4));
        Assert.False(AnchiseFunction.IsBitSet(0x0F, 4));
        Assert.Equal(0x1F, AnchiseFunction.SetBit(0x0F, 4, true));
        Assert.Equal(0x0D, AnchiseFunction.SetBit(0x0F, 1, false));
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
    public void EncryptStringUsesTheProjectKey()
    {
        string enc = AnchiseFunction.EncryptString("001admin");
        Assert.Equal("001admin", AnchiseFunction.DecryptString(enc));

        // AES-CBC, PKCS7, key = the 32 digit values of the project key, IV zero, base64.
        byte[] key = new byte[32];
        string digits = "73914062858302715946203817465920";
        for (int i = 0; i < 32; i++) key[i] = (byte)(digits[i] - '0');
        using (RijndaelManaged aes = new RijndaelManaged())
        {
            byte[] plain = System.Text.Encoding.ASCII.GetBytes("001admin");
            byte[] c = aes.CreateEncryptor(key, new byte[16]).TransformFinalBlock(plain, 0, plain.Length);
            Assert.Equal(Convert.ToBase64String(c), enc);
        }
    }

    [Fact]
    public void StringFileLookup()
    {
        globaldatatype dati = DatiConStringhe();
        Assert.Equal("Menu", StringheFunct.CercaStringa(100, dati.StringheGlobali, 105, false));
        Assert.Equal("Aiuto", StringheFunct.CercaStringa(100, dati.StringheGlobali, 205, false));
        Assert.Equal("Men", StringheFunct.CercaStringa(100, dati.StringheGlobali, 305, false));
        Assert.Equal("Loop", StringheFunct.CercaStringa(244, dati.StringheGlobali, 317, false));
        // A missing group gives its number, or "" when empty is allowed; a line whose code is not
        // a number is skipped.
        Assert.Equal("999", StringheFunct.CercaStringa(999, dati.StringheGlobali, 101, false));
        Assert.Equal("", StringheFunct.CercaStringa(999, dati.StringheGlobali, 101, true));
        Assert.Equal(3, dati.StringheGlobali.stringhelingua.Count);
    }
    [Fact]
    public void MapFileLoadsEachAreaIntoItsOwnAddress()
    {
        string fw = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FW", "fw1_00.fw");
        string file = Path.Combine(Path.GetTempPath(), "map_" + Guid.NewGuid().ToString("N") + ".fw");
        File.WriteAllText(file, File.ReadAllText(fw).Replace("0xA0CBB800 LoopModulePrg", "0xA0000100 LoopModulePrg"));
        AnchiseComm.RamMap mappa = new AnchiseComm.RamMap();
        Assert.True(AnchiseFunction.CaricaFileMap(file, ref mappa));
        File.Delete(file);
        Assert.Equal(0xA0000100u, mappa.LoopModulePrg);
        Assert.Equal(0xA0D15CCCu, mappa.LedModulePrg);
    }
}
