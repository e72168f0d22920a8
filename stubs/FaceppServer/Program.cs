// Stand-in for the face-recognition web API: start it with `dotnet run --project stubs/FaceppServer -- --urls http://127.0.0.1:8700`.
FaceppServer.Build(args).Run();
