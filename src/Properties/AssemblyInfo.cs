using System.Runtime.InteropServices;

[assembly: Guid("5b0d6c2e-8f3a-4e71-9c64-2a7d1e9f4b38")]
