using System.Text;
using System.Text.RegularExpressions;

namespace ConvenientLib.Utils
{
    public class DapperUtil
    {
        public static string FormatSql(string sql, object parameters)
        {
            var properties = parameters.GetType().GetProperties();
            var result = new StringBuilder(sql);

            foreach (var property in properties)
            {
                var value = property.GetValue(parameters, null);
                string formattedValue;

                if (value == null)
                    formattedValue = "NULL";
                else if (value is string || value is System.DateTime)
                    formattedValue = $"'{value.ToString().Replace("'", "''")}'";
                else if (value is bool)
                    formattedValue = (bool) value ? "1" : "0";
                else
                    formattedValue = value.ToString();

                var pattern = $@"\B@{property.Name}\b";
                result = new StringBuilder(Regex.Replace(result.ToString(), pattern, m => formattedValue));
            }

            return result.ToString();
        }
    }
}
