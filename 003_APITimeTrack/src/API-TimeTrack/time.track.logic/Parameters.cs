using System;
using System.Data;
using System.Globalization;

namespace time.track.logic
{
    // the global parameters: each row (name, value) of the parameters table sets the property of that name
    public class Parameters
    {
        public string GmtTime { get; set; }

        public Parameters(DataTable parameters)
        {
            foreach (DataRow row in parameters.Rows)
            {
                var property = GetType().GetProperty(row["name"].ToString());
                if (property != null && property.CanWrite)
                    property.SetValue(this, ConvertValue(row["value"].ToString(), property.PropertyType));
            }
        }

        private static object ConvertValue(string value, Type type)
        {
            if (type == typeof(bool))
                return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
