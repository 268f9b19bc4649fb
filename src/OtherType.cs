/*
 * Enumerations for listing categories, expense and account kinds, event repetition and shift
 * periods, each with explicit numeric values.
 */
namespace taxi
{
    public enum ListingType
    {
        Area = 1,
        SalesType = 2,
        Deparment = 3,
        PayMethod = 4,
        GeneralType = 5,
        AreaType = 6,
        EventType = 7
    }

    public enum ExpenseType
    {
        Normal = 1,
        Maintenance = 2
    }

    public enum AccountType
    {
        Expense = 1,
        Deposit = 2,
        Rental = 3,
        Management = 4,
        Maintenance = 5
    }

    public enum EventGenerateType
    {
        /// <summary>
        /// EventGenerateType is the only enum here with a zero member, so a default
        /// EventGenerateType value is None.
        /// </summary>
        None = 0,
        Daily = 1,
        Monthly = 2,
        Yearly = 3,
        Weekly = 4
    }

    public enum ShiftType
    {
        Morning = 1,
        Night = 2,
        Special = 3
    }
}
