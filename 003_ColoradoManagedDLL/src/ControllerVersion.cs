namespace ColoradoManagedDLL
{
    /// <summary>
    /// Controller releases in ascending order; NOT_DETECTED is the default value of an unset field.
    /// </summary>
    public enum ControllerVersion
    {
        NOT_DETECTED,
        R1_1,
        R1_1_1,
        R1_2
    }
}
