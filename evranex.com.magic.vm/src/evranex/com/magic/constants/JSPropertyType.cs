namespace evranex.com.magic.constants
{
    /// <summary>
    /// How data handed to the reader's script is written into the call: quoted, as a JSON object, or as it is.
    /// </summary>
    public enum JSPropertyType
    {
        STRING,
        JSON_OBJECT,
        ARRAY,
        INT
    }
}
