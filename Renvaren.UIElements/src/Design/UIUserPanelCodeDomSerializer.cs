/*
 * Code generator for a panel component that wraps the standard component serialization with layout
 * suspension. It asks the manager for the serializer registered for Component and lets it produce
 * the statements. It then appends a SuspendLayout call tagged for the beginning and a ResumeLayout
 * call tagged for the end. Each call is emitted only when the component's reflection type has a
 * public instance method of that name taking the requested parameters.
 */
using System;
using System.CodeDom;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace Renvaren.UIElements.Design
{
    public class UIUserPanelCodeDomSerializer : CodeDomSerializer
    {
        public enum StatementOrder
        {
            Begin,
            End
        }

        public UIUserPanelCodeDomSerializer()
        {
        }

        public override object Serialize(IDesignerSerializationManager manager, object value)
        {
            if (manager == null || value == null)
                throw new ArgumentNullException((manager == null) ? "manager" : "value");

            CodeDomSerializer baseClassSerializer = (CodeDomSerializer)manager.GetSerializer(typeof(Component), typeof(CodeDomSerializer));
            // Without a Component serializer, the base CodeDomSerializer handles the value and no
            // layout calls are added.
            if (baseClassSerializer == null)
                return base.Serialize(manager, value);

            object codeObject = baseClassSerializer.Serialize(manager, value);
            CodeStatementCollection statements = codeObject as CodeStatementCollection;
            // When the result is not a statement collection there is nowhere to append the calls,
            // so it is returned as produced.
            if (statements == null)
                return codeObject;

            // Both calls are appended at the end of the collection; their place in the generated
            // code comes from the tags set in SerializeMethodInvocation.
            SerializeSuspendLayout(manager, statements, value);
            SerializeResumeLayout(manager, statements, value);
            return codeObject;
        }

        private void SerializeSuspendLayout(IDesignerSerializationManager manager, CodeStatementCollection statements, object element)
        {
            SerializeMethodInvocation(manager, statements, element, "SuspendLayout", null, new Type[0], StatementOrder.Begin);
        }

        private void SerializeResumeLayout(IDesignerSerializationManager manager, CodeStatementCollection statements, object element)
        {
            SerializeMethodInvocation(manager, statements, element, "ResumeLayout", null, new Type[0], StatementOrder.End);
        }

        private void SerializeMethodInvocation(IDesignerSerializationManager manager, CodeStatementCollection statements, object control, string methodName, CodeExpressionCollection parameters, Type[] paramTypes, StatementOrder ordering)
        {
            // Parameter types are mapped first, so the method lookup uses the types the
            // component's type description provider reports.
            paramTypes = ToTargetTypes(control, paramTypes);
            if (TypeDescriptor.GetReflectionType(control).GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public, null, paramTypes, null) != null)
            {
                // The call target comes from SerializeToExpression, so it is made on whatever
                // expression names the component in the generated code.
                CodeMethodReferenceExpression methodRef = new CodeMethodReferenceExpression(SerializeToExpression(manager, control), methodName);
                CodeMethodInvokeExpression invokeMethod = new CodeMethodInvokeExpression();
                invokeMethod.Method = methodRef;
                if (parameters != null)
                {
                    invokeMethod.Parameters.AddRange(parameters);
                }
                CodeExpressionStatement exprStatement = new CodeExpressionStatement(invokeMethod);

                switch (ordering)
                {
                    case StatementOrder.Begin:
                        // The "statement-ordering" user data marks the statement for placement
                        // before ("begin") or after ("end") the component's other statements.
                        exprStatement.UserData["statement-ordering"] = "begin";
                        break;
                    case StatementOrder.End:
                        exprStatement.UserData["statement-ordering"] = "end";
                        break;
                }

                statements.Add(exprStatement);
            }
        }

        private static Type[] ToTargetTypes(object context, Type[] runtimeTypes)
        {
            Type[] types = new Type[runtimeTypes.Length];
            for (int i = 0; i < runtimeTypes.Length; i++)
            {
                // Each type goes through the component's type description provider. With the empty
                // arrays used here the result is empty, and the lookup is for a parameterless
                // method.
                types[i] = TypeDescriptor.GetProvider(context).GetReflectionType(runtimeTypes[i]);
            }
            return types;
        }
    }
}
