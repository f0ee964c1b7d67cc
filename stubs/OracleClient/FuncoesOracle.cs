// Stand-in for the Oracle client: the Oracle functions that the given SQL uses and SQLite lacks.
// Dates are "yyyy-MM-dd HH:mm:ss" text, so the results compare with the stored values.
using System;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.OracleClient
{
    /// <summary>TRUNC(data): the date at midnight.</summary>
    [SqliteFunction(Name = "TRUNC", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal sealed class FuncaoTrunc : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull) return DBNull.Value;
            return Convert.ToDateTime(args[0], CultureInfo.InvariantCulture).Date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>TO_DATE(texto, 'DD/MM/YYYY'): the text read with the given mask.</summary>
    [SqliteFunction(Name = "TO_DATE", Arguments = 2, FuncType = FunctionType.Scalar)]
    internal sealed class FuncaoToDate : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            string mascara = Convert.ToString(args[1]).Replace("DD", "dd").Replace("YYYY", "yyyy");
            return DateTime.ParseExact(Convert.ToString(args[0]), mascara, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>LPAD(valor, largura, preenchimento): padded on the left, or cut, to the width.</summary>
    [SqliteFunction(Name = "LPAD", Arguments = 3, FuncType = FunctionType.Scalar)]
    internal sealed class FuncaoLpad : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull) return DBNull.Value;
            string texto = Convert.ToString(args[0], CultureInfo.InvariantCulture);
            int largura = Convert.ToInt32(args[1]);
            string preenchimento = Convert.ToString(args[2], CultureInfo.InvariantCulture);
            if (texto.Length >= largura) return texto.Substring(0, largura);
            string enchimento = string.Empty;
            while (enchimento.Length < largura - texto.Length) enchimento += preenchimento;
            return enchimento.Substring(0, largura - texto.Length) + texto;
        }
    }
}
