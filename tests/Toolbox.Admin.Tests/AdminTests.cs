/*
 * Runs admin jobs through ArgumentHandler.Create and Exec.DoJob. One test rewrites a connection
 * string in a temporary config file; the other checks which exceptions malformed input raises.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Peldetix.Toolbox.Admin;
using Xunit;

public class AdminTests
{
    [Fact]
    public void WriteConnectionStringReplacesTheNamedEntry()
    {
        var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
        File.WriteAllText(file, "<?xml version=\"1.0\"?><configuration><connectionStrings>" +
            "<add name=\"ToolboxDatabaseEntities\" connectionString=\"data source=old\" providerName=\"System.Data.SqlServerCe.4.0\" />" +
            "</connectionStrings></configuration>");

        // The "#" signs in the -s value come out as spaces in the file, as the assertion below
        // shows.
        Exec.DoJob(ArgumentHandler.Create(new[] { "-writeconnectionstring", "-f", file, "-n", "ToolboxDatabaseEntities",
            "-s", "data#source=host;initial#catalog=Tb", "-p", "System.Data.SqlClient" }));

        var entries = XDocument.Load(file).Descendants("add");
        // The named entry is replaced, not added beside, so only one add element remains.
        var entry = Assert.Single(entries);
        Assert.Equal("data source=host;initial catalog=Tb", (string)entry.Attribute("connectionString"));
        Assert.Equal("System.Data.SqlClient", (string)entry.Attribute("providerName"));
    }

    [Fact]
    public void MistakesAreReportedAsTheCodeThrowsThem()
    {
        // An unknown job fails with ArgumentException. A switch with no value after it fails with
        // IndexOutOfRangeException.
        Assert.Throws<ArgumentException>(() => ArgumentHandler.Create(new[] { "-nojob" }));
        Assert.Throws<IndexOutOfRangeException>(() => ArgumentHandler.Create(new[] { "-writeconnectionstring", "-f" }));
        var missing = ArgumentHandler.Create(new[] { "-writeconnectionstring", "-f", "/nonexistent.config", "-n", "x", "-s", "y", "-p", "z" });
        // Create accepts a missing file; the FileNotFoundException comes only when DoJob runs.
        Assert.Throws<FileNotFoundException>(() => Exec.DoJob(missing));
    }
}
