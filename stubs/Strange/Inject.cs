// Stand-in for strange's [Inject] attribute (marks properties the injector fills).
using System;

[AttributeUsage(AttributeTargets.Property)]
public class InjectAttribute : Attribute {
}
