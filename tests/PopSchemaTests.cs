/*
 * Finds the solution folder, parses the script, and gathers its procedures by name. Then, for
 * every eSP value, it checks the two output parameters and one defaulted parameter per caller
 * property. A new eSP value needs an entry in Callers, or the Callers lookup throws.
 */
using LANROTIX.Entities;
using LANROTIX.LIB;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace LANROTIX.Tests
{
    /// <summary>
    /// sql/pop.sql against the calls the program makes: no SQL Server runs here, so the script is
    /// parsed and each procedure's parameters are checked against what DBMsSQL sends.
    /// </summary>
    public class PopSchemaTests
    {
        /// <summary>
        /// The entity types each procedure is called with; DBMsSQL sends their non-null properties.
        /// </summary>
        static readonly Dictionary<eSP, Type[]> Callers = new Dictionary<eSP, Type[]>
        {
            { eSP.XPCSYSTEMUSER_GET, new[] { typeof(XPCSYSTEMUSER) } },
            { eSP.XPCSYSTEMUSER_SET, new[] { typeof(XPCSYSTEMUSER) } },
            { eSP.XPCFACTORY_SET, new[] { typeof(XPCFACTORY) } },
            { eSP.XPCLINE_GET, new[] { typeof(XPCLINE) } },
            { eSP.XPCLINE_SET, new[] { typeof(XPCLINE) } },
            { eSP.XPCEQUIP_GET, new[] { typeof(XPCEQUIP), typeof(XPCIOT) } },
            { eSP.XPCEQUIP_SET, new[] { typeof(XPCEQUIP) } },
            { eSP.XPCIOT_GET, new[] { typeof(XPCIOT) } },
            { eSP.XPCIOT_SET, new[] { typeof(XPCIOT) } },
            { eSP.XPCIOT_DEL, new[] { typeof(XPCIOT) } },
            { eSP.XPCITEM_GET, new[] { typeof(XPCITEM) } },
            { eSP.XPCDATA_GET, new[] { typeof(XPCCOUNT) } },
            { eSP.XPCCOMMON_GET, new[] { typeof(XPCCOMMON) } },
            { eSP.XPCCOMMON_SET, new[] { typeof(XPCCOMMON) } },
            { eSP.XPCEMPLOYEE_GET, new[] { typeof(XPCEMPLOYEE) } },
            { eSP.XPCEMPLOYEE_SET, new[] { typeof(XPCEMPLOYEE) } },
            { eSP.XPCBAD_GET, new[] { typeof(XPCBAD) } },
            { eSP.XPCBAD_SET, new[] { typeof(XPCBAD) } },
            { eSP.XPCBAD_DEL, new[] { typeof(XPCBAD) } },
            { eSP.XPCBAD_RES, new[] { typeof(XPCBAD) } },
            { eSP.XPCUNOPER_GET, new[] { typeof(XPCUNOPER) } },
            { eSP.XPCUNOPER_SET, new[] { typeof(XPCUNOPER) } },
            { eSP.XPCUNOPER_DEL, new[] { typeof(XPCUNOPER) } },
            { eSP.XPCUNOPER_RES, new[] { typeof(XPCUNOPER) } },
        };

        [Fact]
        public void EveryProcedureTakesWhatItsCallersSend()
        {
            // Walks up from the test binaries to the folder that holds LANROTIX.sln; if none does,
            // dir becomes null at the root and the loop throws.
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "LANROTIX.sln")))
                dir = dir.Parent;

            IList<ParseError> errors;
            TSqlScript script;
            // The true argument turns quoted identifiers on; any syntax error fails the test with
            // each error's line and message.
            using (var reader = new StreamReader(Path.Combine(dir.FullName, "sql", "pop.sql")))
                script = (TSqlScript)new TSql160Parser(true).Parse(reader, out errors);
            Assert.True(errors.Count == 0, string.Join("\n", errors.Select(e => e.Line + ": " + e.Message)));

            // ALTER PROCEDURE bodies are skipped; keys drop the schema, so a procedure created
            // twice, even under two schemas, makes ToDictionary throw.
            var procs = script.Batches.SelectMany(b => b.Statements).OfType<ProcedureStatementBody>()
                .Where(p => !(p is AlterProcedureStatement))
                .ToDictionary(p => p.ProcedureReference.Name.BaseIdentifier.Value);

            foreach (eSP sp in Enum.GetValues(typeof(eSP)))
            {
                Assert.True(procs.ContainsKey(sp.ToString()), "no CREATE PROCEDURE " + sp);
                // The names keep their @ sign, which is why the lookups below add it.
                var prms = procs[sp.ToString()].Parameters.ToDictionary(p => p.VariableName.Value);

                // @TotalQuery must be an INT OUTPUT, matching the Int output that DBMsSQL's test
                // expects.
                Assert.True(prms.TryGetValue("@TotalQuery", out var total)
                    && total.Modifier == ParameterModifier.Output
                    && ((SqlDataTypeReference)total.DataType).SqlDataTypeOption == SqlDataTypeOption.Int,
                    sp + ": no @TotalQuery INT OUTPUT");
                // The length is checked as the literal text 200, so VARCHAR(MAX) or any other
                // length fails.
                Assert.True(prms.TryGetValue("@sVal", out var sVal)
                    && sVal.Modifier == ParameterModifier.Output
                    && sVal.DataType is SqlDataTypeReference text
                    && text.SqlDataTypeOption == SqlDataTypeOption.VarChar
                    && text.Parameters.Count == 1 && text.Parameters[0].Value == "200",
                    sp + ": no @sVal VARCHAR(200) OUTPUT");

                // Every public property of every caller type must appear; for XPCEQUIP_GET that is
                // the union of XPCEQUIP's and XPCIOT's properties.
                foreach (var property in Callers[sp].SelectMany(t => t.GetProperties()))
                {
                    // Null properties are not sent, so each must default to NULL.
                    Assert.True(prms.TryGetValue("@" + property.Name, out var prm), sp + " lacks @" + property.Name);
                    // The default must be written as NULL; any other literal, or no default,
                    // fails.
                    Assert.True(prm.Value is NullLiteral, sp + ": @" + property.Name + " has no NULL default");
                }
            }
        }
    }
}
