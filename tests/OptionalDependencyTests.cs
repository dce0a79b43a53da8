/*
 * Checks which exceptions C_OptionalDependency counts as a binary that could not load, and how an
 * instance keeps a dependency marked after it fails. The constructor's argument is the log sink: a
 * List's Add to count messages, or a lambda that throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Xunit;

namespace DCv2.Tests
{
    public class OptionalDependencyTests
    {
        [Fact]
        public void IsLoadFailure_CountsOnlyABinaryThatCouldNotLoad()
        {
            Assert.True(C_OptionalDependency.IsLoadFailure(new BadImageFormatException()));
            // A FileNotFoundException is judged by its file name: Vendor.dll counts and
            // settings.json does not.
            Assert.True(C_OptionalDependency.IsLoadFailure(new FileNotFoundException("missing", "Vendor.dll")));
            Assert.False(C_OptionalDependency.IsLoadFailure(new FileNotFoundException("missing", "settings.json")));
            Assert.True(C_OptionalDependency.IsLoadFailure(new FileLoadException("cannot load", "Vendor, Version=1.0.0.0")));
            // A TargetInvocationException is judged by its inner exception.
            Assert.True(C_OptionalDependency.IsLoadFailure(new TargetInvocationException(new DllNotFoundException())));
            Assert.False(C_OptionalDependency.IsLoadFailure(new TargetInvocationException(new InvalidOperationException())));
            // A ReflectionTypeLoadException counts neither when its loader exceptions are only
            // null nor when they include an error that is not about loading.
            Assert.False(C_OptionalDependency.IsLoadFailure(new ReflectionTypeLoadException(new Type[0], new Exception[] { null })));
            Assert.False(C_OptionalDependency.IsLoadFailure(new ReflectionTypeLoadException(new Type[0], new Exception[] { new TypeLoadException(), new InvalidOperationException() })));
            // A COMException is judged by its HResult: the first code counts and the second does
            // not.
            Assert.True(C_OptionalDependency.IsLoadFailure(new COMException("module not found", unchecked((int)0x8007007E))));
            Assert.False(C_OptionalDependency.IsLoadFailure(new COMException("unspecified", unchecked((int)0x80004005))));
            Assert.False(C_OptionalDependency.IsLoadFailure(new InvalidOperationException()));
        }

        [Fact]
        public void Invoke_SkipsAFailedDependencyFromThenOn_LogsItOnce_AndLetsOtherErrorsThrough()
        {
            List<string> messages = new List<string>();
            C_OptionalDependency optional = new C_OptionalDependency(messages.Add);
            int calls = 0;

            // The delegate throws DllNotFoundException, so the fallback comes back and Vendor is
            // marked.
            Assert.Equal("fallback", optional.Invoke("Vendor", "Open", () => { calls++; throw new DllNotFoundException(); }, "fallback"));
            // The lookup ignores case: "vendor" is already marked, so the delegate is skipped and
            // calls stays at 1.
            Assert.Equal("fallback", optional.Invoke("vendor", "Open", () => { calls++; return "loaded"; }, "fallback"));
            optional.Disable("Vendor", "Close", "already skipped");

            Assert.Equal(1, calls);
            // Disabling a dependency that is already marked writes no second message.
            Assert.Contains("dependency=Vendor operation=Open", Assert.Single(messages));
            // An error that is not a load failure is rethrown and leaves the dependency unmarked.
            Assert.Throws<InvalidOperationException>(() => optional.Invoke<string>("Other", "Open", () => throw new InvalidOperationException(), "fallback"));
            Assert.False(optional.IsUnavailable("Other"));
        }

        [Fact]
        public void Disable_KeepsWorkingWhenTheLogThrows()
        {
            C_OptionalDependency optional = new C_OptionalDependency(message => throw new IOException("log is full"));

            // The log throws here, and the dependency must still end up marked.
            optional.Disable("Vendor", "Open", "not on this machine");

            Assert.True(optional.IsUnavailable("Vendor"));
        }
    }
}
