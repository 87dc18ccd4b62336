/*
 * Declares one method that returns a System.Type chosen by each implementer.
 */
using System;

public interface IRegisteredComponent {
    Type GetRegisteredComponentBaseClassType();
}
