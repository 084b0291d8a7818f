using System;
using System.Reflection;

namespace CAPS.Modules.Domain
{
    /// <summary>
    /// Subclasses mark their own fields with DatabaseRulesAttribute; both checks find them by
    /// reflection on the runtime type.
    /// </summary>
    public class DomainObject
    {

        /// <summary>
        /// apply business rules configuration to this instance of the
        /// Domain Object.  Build a list of the friendly names of the fields
        /// the rules were applied to; this list is the return value.
        /// </summary>
        /// <returns>Message of failures or empty string</returns>
        public string ApplyDatabaseRules()
        {
            string ruleFailureMessages = string.Empty;

            DatabaseRulesConfiguration databaseRulesConfiguration = DatabaseRulesConfiguration.GetDatabaseRulesConfiguration();
            // A failed configuration load skips every rule and reports nothing.
            if (databaseRulesConfiguration == null)
            {
                // use defaults
                return ruleFailureMessages;
            }

            // get the DatabaseRulesArray
            Type thisType = this.GetType();
            // This returns public and protected fields inherited from base classes, but not their
            // private ones, so private rule fields declared in a base class are not seen.
            FieldInfo[] fieldInfoArray = thisType.GetFields(
                BindingFlags.Public
                | BindingFlags.NonPublic
                | BindingFlags.Instance);
            foreach (FieldInfo fieldInfo in fieldInfoArray)
            {
                object[] customAttributeArray =
                    fieldInfo.GetCustomAttributes(typeof(DatabaseRulesAttribute), false);
                // AllowMultiple=false means a field carries at most one of these attributes.
                if (customAttributeArray != null && customAttributeArray.Length >= 1)
                {
                    // only one set of rules is allowed, get database rules
                    DatabaseRulesAttribute databaseRulesAttribute = (DatabaseRulesAttribute)customAttributeArray[0];

                    // get the type of the property
                    Type fieldType = fieldInfo.FieldType;

                    // look for configuration setting to apply
                    if (databaseRulesConfiguration.ApplyTruncateTo)
                    {
                        bool ruleWasApplied = ApplyTruncateToRule(fieldInfo, fieldType, databaseRulesAttribute.TruncateTo);
                        // Fields with no friendly name are still truncated but are not listed in
                        // the result.
                        if (ruleWasApplied == true && databaseRulesAttribute.FieldFriendlyName != null && databaseRulesAttribute.FieldFriendlyName != string.Empty)
                        {
                            // The result holds one name per entry, each ending in "\n"; an empty
                            // string means no field was changed.
                            ruleFailureMessages = ruleFailureMessages + databaseRulesAttribute.FieldFriendlyName + "\n";
                        }
                    }
                }
            }
            return ruleFailureMessages;
        }

        /// <summary>
        /// tests whether or not the length of a the fields elements is okay.
        /// </summary>
        /// <returns></returns>
        public string CheckFieldLengths()
        {
            string failedFieldLengthMessages = string.Empty;

            // get the attributes from domain object field list
            Type thisType = this.GetType();
            FieldInfo[] fieldInfoArray = thisType.GetFields(
                BindingFlags.Public
                | BindingFlags.NonPublic
                | BindingFlags.Instance);

            foreach (FieldInfo fieldInfo in fieldInfoArray)
            {
                // custom named values are stored in the field's custom attributes
                object[] customAttributeArray =
                    fieldInfo.GetCustomAttributes(typeof(DatabaseRulesAttribute), false);
                if (customAttributeArray != null && customAttributeArray.Length >= 1)
                {
                    DatabaseRulesAttribute databaseRulesAttribute = (DatabaseRulesAttribute)customAttributeArray[0];
                    // should there be a rule for this field?
                    if (databaseRulesAttribute.MaxLength > 0)
                    {
                        // get the type of the property
                        Type fieldType = fieldInfo.FieldType;

                        // get the value of the field
                        if (!CheckFieldValueLengthIsOkay(fieldInfo, fieldType, databaseRulesAttribute.MaxLength))
                        {
                            // field is too long.  Add the property's friendly name to
                            // the list of mal-formed properties
                            if (databaseRulesAttribute.FieldFriendlyName != null && databaseRulesAttribute.FieldFriendlyName != string.Empty)
                            {
                                failedFieldLengthMessages = failedFieldLengthMessages + databaseRulesAttribute.FieldFriendlyName + "\n";
                            }
                            else
                            {
                                // Unlike ApplyDatabaseRules, fields with no friendly name are
                                // reported by their field name.
                                failedFieldLengthMessages = failedFieldLengthMessages + fieldInfo.Name + "\n";
                            }
                        }
                    }
                }
            }
            return failedFieldLengthMessages;
        }

        /// <summary>
        /// applies the rule to trim string length to the length prescribed in the rule
        /// </summary>
        /// <param name="domainObjectField"></param>
        /// <param name="domainObjectFieldType"></param>
        /// <param name="truncateTo"></param>
        /// <returns></returns>
        private bool ApplyTruncateToRule(FieldInfo domainObjectField, Type domainObjectFieldType, int truncateTo)
        {
            bool ruleWasApplied = false;
            // Zero means the field has no truncation rule.
            if (truncateTo == 0)
            {
                // no rule, leave field value as is
                return ruleWasApplied;
            }

            if (domainObjectFieldType == typeof(string))
            {
                string fieldValue = domainObjectField.GetValue(this) as string;
                // Null values and strings already within the limit are left as they are; fields
                // that are not strings are never changed.
                if (fieldValue != null && fieldValue.Length > truncateTo)
                {
                    // Keeps truncateTo - 3 characters plus "...", so the result is exactly
                    // truncateTo long; e.g. truncateTo 20 on a 25-character value keeps 17
                    // characters.
                    domainObjectField.SetValue(this, fieldValue.Substring(0, truncateTo - 3) + "...");
                    ruleWasApplied = true;
                }
            }
            return ruleWasApplied;
        }

        /// <summary>
        ///  applies the rule to check the length of the field of the domain object
        /// </summary>
        /// <param name="domainObjectField"></param>
        /// <param name="domainObjectFieldType"></param>
        /// <param name="maxLength"></param>
        /// <returns></returns>
        private bool CheckFieldValueLengthIsOkay(FieldInfo domainObjectField, Type domainObjectFieldType, int maxLength)
        {
            bool fieldValueLengthWasOkay = false;
            if (maxLength == 0)
            {
                // no rule, leave field value as is
                return fieldValueLengthWasOkay;
            }

            if (domainObjectFieldType == typeof(string))
            {
                string fieldValue = domainObjectField.GetValue(this) as string;
                if (fieldValue != null)
                {
                    // A length equal to the limit passes; e.g. 25 characters with maxLength 25 is
                    // okay.
                    if (fieldValue.Length <= maxLength)
                    {
                        fieldValueLengthWasOkay = true;
                    }
                }
                else
                {
                    // null value is ok;
                    fieldValueLengthWasOkay = true;
                }
            }
            else
            {
                // fields that are not strings have no length to check
                fieldValueLengthWasOkay = true;
            }
            return fieldValueLengthWasOkay;
        }
    }
}
