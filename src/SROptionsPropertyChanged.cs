/*
 * Warning 0067, for an event that is never used, is suppressed around this property-change
 * delegate.
 */
#pragma warning disable 0067
public delegate void SROptionsPropertyChanged(object sender, string propertyName);
#pragma warning restore 0067
