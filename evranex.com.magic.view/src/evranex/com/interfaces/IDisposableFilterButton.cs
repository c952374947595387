/*
 * Declares an internal contract with one parameterless Dispose method.
 */
namespace evranex.com.interfaces {
  internal interface IDisposableFilterButton {
    /// <summary>
    /// It does not extend IDisposable, so "using" cannot dispose through this type.
    /// </summary>
    void Dispose();
  }
}
