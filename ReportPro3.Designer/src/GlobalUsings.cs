global using DeviceContext = Classmate.DeviceContext;
